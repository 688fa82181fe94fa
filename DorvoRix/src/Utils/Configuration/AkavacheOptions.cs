/*
 * Carries one settable database name string, with no default or validation.
 */
namespace DorvoRix.Utils.Configuration
{
    public class AkavacheOptions
    {
        public string DatabaseName { get; set; }
    }
}
