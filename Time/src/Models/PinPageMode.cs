/*
 * Three modes for a PIN page: create, confirm and authorize.
 */
namespace Time.Models
{
    public enum PinPageMode
    {
        CREATE,
        CONFIRM,
        AUTHORIZE
    };
}
