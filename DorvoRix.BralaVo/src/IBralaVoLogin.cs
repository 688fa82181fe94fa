/*
 * Declares a login contract: settable session state (token, user id, login identifier) with one
 * change event for each, several login variants that report success as a bool, and tuple-returning
 * calls that pair a BralaVoResponse with a two-factor flag or login options.
 */
using System;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo
{
    public interface IBralaVoLogin
    {
        string CurrentToken { get; set; }
        long? UserId { get; set; }
        string LoginIdentifier { get; set; }

        /// <summary>
        /// Only the token event uses its own event-args type; the user id and login identifier
        /// events pass the raw value type.
        /// </summary>
        event EventHandler<TokenChangedEventArgs> TokenChanged;
        event EventHandler<long?> UserIdChanged;
        event EventHandler<string> LoginIdentifierChanged;

        bool Login();
        bool Login(string applicationToken);
        bool Login(string username, string password);
        bool LoginTwoFactor(string username, string password, string oneTimePassword);
        bool LoginOpenId(string applicationToken);
        bool LoginOptions(long userId);
        (BralaVoResponse response, bool hasTwoFactor) HasTwoFactor(string username, string password);
        (BralaVoResponse response, LoginOptions loginOptions) LoginWithOptions(string username, string password);
        (BralaVoResponse response, LoginOptions loginOptions) LoginWithOptions(string token);
    }
}
