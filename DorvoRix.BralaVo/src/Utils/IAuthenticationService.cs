/*
 * Defines an internal authentication contract: settable session state (token, location,
 * coordinate, user id, login identifier) with change events, several synchronous ways to obtain a
 * Token, and an awaitable refresh. Tuple-returning members pair a BralaVoResponse with the flag or
 * LoginOptions the call produced.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo.Utils
{
    internal interface IAuthenticationService
    {
        string CurrentToken { get; set; }
        long? CurrentLocation { get; set; }
        Coordinate CurrentCoordinate { get; set; }
        long? UserId { get; set; }
        string LoginIdentifier { get; set; }
        event EventHandler<TokenChangedEventArgs> TokenChanged;
        /// <summary>
        /// The nullable long payload lets handlers receive null as well as an id.
        /// </summary>
        event EventHandler<long?> UserIdChanged;
        event EventHandler<string> LoginIdentifierChanged;
        Token GenerateAccessToken();
        Token GenerateAccessToken(string username, string password);
        Token GenerateAccessToken(string applicationToken);
        Token GenerateAccessTokenTwoFactor(string username, string password, string oneTimePassword);
        Token GenerateAccessTokenOpenId(string applicationToken);
        Token GenerateAccessTokenOptions(long userId);
        /// <summary>
        /// The only member returning a Task, so callers await it.
        /// </summary>
        Task<Token> RefreshAccessToken();

        (BralaVoResponse response, bool hasTwoFactor) HasTwoFactor(string username, string password);
        (BralaVoResponse response, LoginOptions loginOptions) LoginWithOptions(string username, string password);
        (BralaVoResponse response, LoginOptions loginOptions) LoginWithOptions(string token);
        AuthenticationHeaderValue GetBearerAuthenticationHeader();
    }
}
