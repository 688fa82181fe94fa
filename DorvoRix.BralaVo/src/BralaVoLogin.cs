/*
 * Exposes login calls and session state by passing every call to an injected authentication
 * service. The token, user id and login identifier properties read and write the service's own
 * values, so this class keeps no state of its own. The constructor subscribes to the service's
 * three change events and re-raises each one through this class's matching event, with the same
 * sender and arguments. Each Login variant turns the service's generated access token into a bool:
 * true when a token came back, false when it was null. The options methods return the service's
 * response tuples unchanged.
 */
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo
{
    internal class BralaVoLogin : IBralaVoLogin
    {
        private readonly IAuthenticationService _authenticationService;

        public string CurrentToken
        {
            get => _authenticationService?.CurrentToken;
            // When no service is held, writes are dropped without error, and the getter above
            // yields null.
            set
            {
                if (_authenticationService == null)
                {
                    return;
                }

                _authenticationService.CurrentToken = value;
            }
        }

        public long? UserId
        {
            get => _authenticationService?.UserId;
            set
            {
                if (_authenticationService == null)
                {
                    return;
                }

                _authenticationService.UserId = value;
            }
        }

        public string LoginIdentifier
        {
            get => _authenticationService.LoginIdentifier;
            set
            {
                if (_authenticationService == null)
                {
                    return;
                }

                _authenticationService.LoginIdentifier = value;
            }
        }

        public event EventHandler<TokenChangedEventArgs> TokenChanged;
        public event EventHandler<long?> UserIdChanged;
        public event EventHandler<string> LoginIdentifierChanged;

        public BralaVoLogin(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;

            // The original sender is passed on, so handlers see the service, not this wrapper, as
            // the event source.
            _authenticationService.TokenChanged += (sender, args) =>
            {
                TokenChanged?.Invoke(sender, args);
            };

            _authenticationService.UserIdChanged += (sender, args) =>
            {
                UserIdChanged?.Invoke(sender, args);
            };

            _authenticationService.LoginIdentifierChanged += (sender, args) =>
            {
                LoginIdentifierChanged?.Invoke(sender, args);
            };
        }

        public bool Login()
        {
            // Success is judged only by the token being non-null. The token itself is not returned
            // here.
            return _authenticationService.GenerateAccessToken() != null;
        }

        public bool Login(string username, string password)
        {
            return _authenticationService.GenerateAccessToken(username, password) != null;
        }

        public bool Login(string applicationToken)
        {
            return _authenticationService.GenerateAccessToken(applicationToken) != null;
        }

        public bool LoginTwoFactor(string username, string password, string oneTimePassword)
        {
            return _authenticationService.GenerateAccessTokenTwoFactor(username, password, oneTimePassword) != null;
        }

        public bool LoginOpenId(string applicationToken)
        {
            return _authenticationService.GenerateAccessTokenOpenId(applicationToken) != null;
        }

        [Obsolete("HasTwoFactor deprecated, please use LoginWithOptions.")]
        public (BralaVoResponse, bool) HasTwoFactor(string username, string password)
        {
            return _authenticationService.HasTwoFactor(username, password);
        }

        /// <summary>
        /// Unlike the Login methods, this returns the full response, so callers can check the
        /// outcome alongside the two-factor and multi-user flags.
        /// </summary>
        public (BralaVoResponse, LoginOptions) LoginWithOptions(string username, string password)
        {
            return _authenticationService.LoginWithOptions(username, password);
        }

        public (BralaVoResponse, LoginOptions) LoginWithOptions(string token)
        {
            return _authenticationService.LoginWithOptions(token);
        }

        /// <summary>
        /// As with the other Login calls, true means only that the service returned a non-null
        /// token for this user id.
        /// </summary>
        public bool LoginOptions(long userId)
        {
            return _authenticationService.GenerateAccessTokenOptions(userId) != null;
        }
    }
}
