/*
 * Attaches bearer authorization, language and optional location headers to outgoing API calls,
 * except the status path and password-reset paths, then sends them down the pipeline. A 401
 * response triggers one token refresh through the shared IAuthenticationService and a single
 * resend with the new header. Any other status is passed back untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo.Utils
{
    class AuthenticationMessageHandler : DelegatingHandler
    {
        private readonly IEnumerable<string> _authWhitelist = new List<string>
        {
            "/status"
        };

        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// A fixed en-us culture without user overrides keeps the decimal separator a dot, so 4.35
        /// is sent as 4.35 even where the current culture would write 4,35.
        /// </summary>
        private readonly CultureInfo CULTURE_INFO = new CultureInfo("en-us", false);

        public AuthenticationMessageHandler(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!_authWhitelist.Contains(request.RequestUri.AbsolutePath) && !request.RequestUri.AbsolutePath.StartsWith("/reset-password/"))
            {
                request.Headers.Authorization = _authenticationService.GetBearerAuthenticationHeader();
                request.Headers.Add("language", CurrentLanguageHelper.GetCurrentLanguage());

                if (_authenticationService.CurrentLocation.HasValue)
                {
                    request.Headers.Add("current-location", _authenticationService.CurrentLocation.ToString());
                }

                if (_authenticationService.CurrentCoordinate != null)
                {
                    request.Headers.Add("longitude", _authenticationService.CurrentCoordinate.Longitude.ToString(CULTURE_INFO));
                    request.Headers.Add("latitude", _authenticationService.CurrentCoordinate.Latitude.ToString(CULTURE_INFO));
                }
            }

            var response = await base.SendAsync(request, cancellationToken);

            // The condition reduces to the status not being 401, so for example a 403 or 500 is
            // returned without a refresh.
            if (response.IsSuccessStatusCode || response.StatusCode != HttpStatusCode.Unauthorized)
                return response;

            var refreshedToken = await _authenticationService.RefreshAccessToken();

            // A null result means no token was held or the refresh failed, and the original 401 is
            // returned.
            if (refreshedToken != null)
            {
                request.Headers.Authorization = _authenticationService.GetBearerAuthenticationHeader();

                response = await base.SendAsync(request, cancellationToken);

                // Clearing the token raises TokenChanged with null and resets UserId and
                // LoginIdentifier, so listeners are told the token was dropped.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    _authenticationService.CurrentToken = null;
                }
            }

            return response;
        }
    }
}
