/*
 * Two kinds of login value: a username or an application token.
 */
namespace Time.Models
{
    public enum LoginValueType
    {
        USERNAME,
        APPLICATION_TOKEN
    };
}
