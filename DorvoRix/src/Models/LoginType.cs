/*
 * Login provider. GOOGLE is 0, so default(LoginType) is GOOGLE rather than NONE.
 */
namespace DorvoRix.Models
{
    public enum LoginType
    {
        GOOGLE,
        MICROSOFT,
        NONE
    }
}
