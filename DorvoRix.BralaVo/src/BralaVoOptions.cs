/*
 * A plain settings holder for a base URL and a client id and secret pair.
 */
namespace DorvoRix.BralaVo
{
    public class BralaVoOptions
    {
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
