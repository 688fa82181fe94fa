/*
 * Obtains, stores and refreshes bearer tokens and holds the per-session state that
 * AuthenticationMessageHandler adds to requests. Every grant method builds a form body and hands
 * it to Authenticate. Authenticate posts it to oauth/token with the client id and secret as Basic
 * credentials, waits synchronously and stores the JSON reply through the CurrentToken setter. That
 * setter parses the token, raises TokenChanged, then copies UserId and LoginIdentifier, each
 * raising its own event. Token work runs under one lock, and RefreshAccessToken gives concurrent
 * callers one shared task. The two-factor and login-options probes use the same client but leave
 * the stored token alone.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Extensions;

namespace DorvoRix.BralaVo.Utils
{
    internal class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// The getter re-serializes the parsed Token, so it returns fresh JSON rather than the
        /// exact text that was assigned.
        /// </summary>
        public string CurrentToken
        {
            get => _currentToken == null
                       ? null
                       : JsonConvert.SerializeObject(_currentToken);
            set
            {
                // Assigning null when nothing is held returns early, so no event fires for a no-op
                // clear.
                if (value == null && _currentToken == null)
                {
                    return;
                }

                // A body that fails to parse, or an exception thrown by any event handler, is
                // swallowed. In the handler case, UserId and LoginIdentifier keep their old
                // values.
                try
                {
                    _currentToken = value != null
                                        ? JsonConvert.DeserializeObject<Token>(value)
                                        : null;

                    // TokenChanged receives the raw assigned string and fires before UserId and
                    // LoginIdentifier are updated, so its handlers still see the previous values.
                    TokenChanged?.Invoke(this, new TokenChangedEventArgs { Token = value });

                    UserId = _currentToken?.UserId;
                    LoginIdentifier = _currentToken?.LoginIdentifier;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stored without side effects. The message handler reads it on each authorized request and
        /// sends it as the current-location header when it has a value.
        /// </summary>
        public long? CurrentLocation
        {
            get { return _currentLocation; }
            set
            {
                try
                {
                    _currentLocation = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// When set, its longitude and latitude go out as headers formatted with the en-us culture.
        /// </summary>
        public Coordinate CurrentCoordinate
        {
            get { return _currentCoordinate; }
            set
            {
                try
                {
                    _currentCoordinate = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Raises UserIdChanged on every assignment, even an unchanged value, including the null
        /// written when the token is cleared.
        /// </summary>
        public long? UserId
        {
            get => _userId;
            set
            {
                try
                {
                    _userId = value;
                    UserIdChanged?.Invoke(this, _userId);
                }
                catch (Exception)
                {
                }
            }
        }

        public string LoginIdentifier
        {
            get => _loginIdentifier;
            set
            {
                try
                {
                    _loginIdentifier = value;
                    LoginIdentifierChanged?.Invoke(this, _loginIdentifier);
                }
                catch (Exception)
                {
                }
            }
        }

        public event EventHandler<TokenChangedEventArgs> TokenChanged;
        public event EventHandler<long?> UserIdChanged;
        public event EventHandler<string> LoginIdentifierChanged;

        /// <summary>
        /// These backing fields are internal; writing them directly skips parsing and the change
        /// events.
        /// </summary>
        internal Token _currentToken;
        internal long? _currentLocation;
        internal Coordinate _currentCoordinate;
        internal long? _userId;
        internal string _loginIdentifier;

        /// <summary>
        /// A separate HttpClient, so token and login calls skip AuthenticationMessageHandler and
        /// never receive its bearer header or 401 retry.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient();
        private readonly BralaVoOptions _options;
        /// <summary>
        /// The refresh in flight, if any; Authenticate sets it back to null when it finishes.
        /// </summary>
        private Task<Token> _refreshTask;
        private readonly Object _lockObject = new Object();
        /// <summary>
        /// Set by the client-credentials grant and never cleared in this class. It lets a refresh
        /// without a refresh token fall back to a new client-credentials grant.
        /// </summary>
        private bool _grandTypeClientCredentials = false;

        public AuthenticationService(IOptions<BralaVoOptions> options)
        {
            _options = options.Value;
        }

        /// <summary>
        /// The lock is re-entrant, so taking it here and again in Authenticate on the same thread
        /// does not deadlock.
        /// </summary>
        public Token GenerateAccessToken()
        {
            lock (_lockObject)
            {
                var requestData = "grant_type=client_credentials";
                _grandTypeClientCredentials = true;
                return Authenticate(requestData);
            }
        }

        public Token GenerateAccessToken(string username, string password)
        {
            lock (_lockObject)
            {
                // The username is URL-escaped, so "a b" is sent as "a%20b", and a null username
                // becomes empty. The password is sent only as its Md5Hash value.
                var requestData = "grant_type=login&username=" + Uri.EscapeDataString(username ?? string.Empty) + "&password=" + password.Md5Hash();
                return Authenticate(requestData);
            }
        }

        public Token GenerateAccessToken(string applicationToken)
        {
            lock (_lockObject)
            {
                var requestData = "grant_type=application_token&application_token=" + applicationToken;
                return Authenticate(requestData);
            }
        }

        public Token GenerateAccessTokenTwoFactor(string username, string password, string oneTimePassword)
        {
            lock (_lockObject)
            {
                var requestData = "grant_type=login&username=" + Uri.EscapeDataString(username ?? string.Empty) + "&password=" + password.Md5Hash() + "&otp=" + oneTimePassword;
                return Authenticate(requestData);
            }
        }

        public Token GenerateAccessTokenOpenId(string applicationToken)
        {
            lock (_lockObject)
            {
                var requestData = "grant_type=openid&application_token=" + applicationToken;
                return Authenticate(requestData);
            }
        }

        /// <summary>
        /// Sends a login grant with the given user id and the access token currently held, so a
        /// token must already be stored. With none, reading AccessToken throws.
        /// </summary>
        public Token GenerateAccessTokenOptions(long userId)
        {
            lock (_lockObject)
            {
                var requestData = $"grant_type=login&user_id={userId}&access_token={_currentToken.AccessToken}";
                return Authenticate(requestData);
            }
        }

        /// <summary>
        /// Returns a task for a new token, or a completed task yielding null when no token is held.
        /// </summary>
        public Task<Token> RefreshAccessToken()
        {
            lock (_lockObject)
            {
                // Callers arriving during a refresh get the same task. A completed task left in
                // the field fails the IsCompleted check and is replaced.
                if (_refreshTask != null && !_refreshTask.IsCompleted)
                {
                    return _refreshTask;
                }

                if (_currentToken == null)
                {
                    return Task.FromResult<Token>(null);
                }

                _refreshTask = Task.Run(() =>
                {
                    // Without a refresh token, a client-credentials session simply requests a new
                    // token. Any other session is cleared and the task yields null, which makes
                    // the handler return the original 401.
                    if (string.IsNullOrEmpty(_currentToken.RefreshToken))
                    {
                        if (_grandTypeClientCredentials)
                            return GenerateAccessToken();

                        CurrentToken = null;
                        _refreshTask = null;
                        return null;
                    }

                    var requestData = "grant_type=refresh_token&refresh_token=" + _currentToken.RefreshToken;
                    return Authenticate(requestData);
                });

                return _refreshTask;
            }
        }

        /// <summary>
        /// Shared by every grant: on a failed reply it clears the stored token and the refresh task
        /// and returns null.
        /// </summary>
        private Token Authenticate(string requestData)
        {
            lock (_lockObject)
            {
                // The relative path is resolved by Uri rules. A base ending in "/api/" gives
                // "/api/oauth/token", while "/api" without the slash gives "/oauth/token".
                var tokenRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(_options.BaseUrl), "oauth/token"))
                {
                    Headers =
                    {
                        Authorization = AuthenticationHeaderValue.Parse("Basic " + (_options.ClientId + ":" + _options.ClientSecret).Base64Encode())
                    },
                    Content = new StringContent(requestData, Encoding.UTF8, "application/x-www-form-urlencoded")
                };

                var response = new HttpResponseMessage();

                try
                {
                    // Blocking on Result while holding the lock makes every other token operation
                    // wait for this reply.
                    response = _httpClient.SendAsync(tokenRequest).Result;
                }
                catch (Exception e)
                {
                    response.ReasonPhrase = e.Message;
                }


                // A non-success status clears the token, which raises TokenChanged with null if
                // one was held.
                if (!response.IsSuccessStatusCode || response.Content == null)
                {
                    CurrentToken = null;
                    _refreshTask = null;

                    return null;
                }

                string token = response.Content.ReadAsStringAsync().Result;
                // Assigning through the setter parses the JSON and raises the change events before
                // the parsed token is returned.
                CurrentToken = token;

                _refreshTask = null;
                return _currentToken;
            }
        }

        public AuthenticationHeaderValue GetBearerAuthenticationHeader()
        {
            lock (_lockObject)
            {
                return AuthenticationHeaderValue.Parse("Bearer " + _currentToken?.AccessToken);
            }
        }

        /// <summary>
        /// Posts the username and hashed password as JSON to the 2f path. The first tuple item
        /// reports whether the call succeeded, the second whether two-factor is on.
        /// </summary>
        [Obsolete("HasTwoFactor deprecated, please use LoginWithOptions.")]
        public (BralaVoResponse response, bool hasTwoFactor) HasTwoFactor(string username, string password)
        {
            lock (_lockObject)
            {
                var twoFactorCheck = "{\"username\":\"" + username + "\",\"password\":\"" + password.Md5Hash() + "\"}";

                var twoFactorCheckRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(_options.BaseUrl), "2f"))
                {
                    Headers =
                    {
                        Authorization = AuthenticationHeaderValue.Parse("Basic " + (_options.ClientId + ":" + _options.ClientSecret).Base64Encode())
                    },
                    Content = new StringContent(twoFactorCheck, Encoding.UTF8, "application/json")
                };

                var response = new HttpResponseMessage();

                try
                {
                    response = _httpClient.SendAsync(twoFactorCheckRequest).Result;
                }
                catch (Exception)
                {
                    return (new BralaVoResponse(false), false);
                }

                if (!response.IsSuccessStatusCode || response.Content == null)
                {
                    return (new BralaVoResponse(false, response.StatusCode, response.ReasonPhrase), false);
                }

                string hasTwoFactorResult = response.Content.ReadAsStringAsync().Result;

                // The body is upper-cased before comparison, so true, True and TRUE all count, but
                // a body wrapped in quotes does not.
                if (hasTwoFactorResult != null && hasTwoFactorResult.ToUpper().Equals("TRUE"))
                {
                    return (new BralaVoResponse(true), true);
                }

                return (new BralaVoResponse(true), false);
            }
        }

        /// <summary>
        /// Posts the identifier and hashed password to login-options and parses the reply. A failed
        /// status, an empty body or any exception, including a parse error, yields a failed
        /// response with an empty LoginOptions.
        /// </summary>
        public (BralaVoResponse response, LoginOptions loginOptions) LoginWithOptions(string username, string password)
        {
            lock (_lockObject)
            {
                var credentials = "{\"identifier\":\"" + username + "\",\"password\":\"" + password.Md5Hash() + "\"}";

                var loginOptionsRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(_options.BaseUrl), "login-options"))
                {
                    Headers =
                    {
                        Authorization = AuthenticationHeaderValue.Parse("Basic " + (_options.ClientId + ":" + _options.ClientSecret).Base64Encode())
                    },
                    Content = new StringContent(credentials, Encoding.UTF8, "application/json")
                };

                var response = new HttpResponseMessage();

                try
                {
                    response = _httpClient.SendAsync(loginOptionsRequest).Result;

                    if (!response.IsSuccessStatusCode || response.Content == null)
                    {
                        return (new BralaVoResponse(false), new LoginOptions());
                    }

                    var loginOptionsResult = response.Content.ReadAsStringAsync().Result;

                    if (loginOptionsResult != null && !string.IsNullOrEmpty(loginOptionsResult))
                    {
                        var loginOptions = JsonConvert.DeserializeObject<LoginOptions>(loginOptionsResult);

                        return (new BralaVoResponse(true), loginOptions);
                    }
                }
                catch (Exception)
                { }

                return (new BralaVoResponse(false), new LoginOptions());
            }
        }

        /// <summary>
        /// Same flow as the credential overload, but the body carries only the application token.
        /// </summary>
        public (BralaVoResponse response, LoginOptions loginOptions) LoginWithOptions(string token)
        {
            lock (_lockObject)
            {
                var credentials = "{\"application_token\":\"" + token + "\"}";

                var loginOptionsRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(_options.BaseUrl), "login-options"))
                {
                    Headers =
                    {
                        Authorization = AuthenticationHeaderValue.Parse("Basic " + (_options.ClientId + ":" + _options.ClientSecret).Base64Encode())
                    },
                    Content = new StringContent(credentials, Encoding.UTF8, "application/json")
                };

                var response = new HttpResponseMessage();

                try
                {
                    response = _httpClient.SendAsync(loginOptionsRequest).Result;

                    if (!response.IsSuccessStatusCode || response.Content == null)
                    {
                        return (new BralaVoResponse(false), new LoginOptions());
                    }

                    var loginOptionsResult = response.Content.ReadAsStringAsync().Result;

                    if (loginOptionsResult != null && !string.IsNullOrEmpty(loginOptionsResult))
                    {
                        var loginOptions = JsonConvert.DeserializeObject<LoginOptions>(loginOptionsResult);

                        return (new BralaVoResponse(true), loginOptions);
                    }
                }
                catch (Exception)
                { }

                return (new BralaVoResponse(false), new LoginOptions());
            }
        }
    }
}
