/*
 * Wraps an IBralaVo client so that each remote call returns a tuple of a BralaVoResponse and a
 * payload, and does not pass the client's exceptions on. Every async method awaits one client call
 * inside a try block. On success it pairs BralaVoResponse(true) with the result, or with a Uri
 * built from it. A Refit ApiException is logged as status code and reason phrase and turned into a
 * BralaVoResponse built from the exception. Any other exception is logged whole and becomes
 * BralaVoResponse(false, null, message). On both failure paths the payload is null, and the
 * synchronous setters write location, coordinate and user id onto the shared
 * IAuthenticationService.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo
{
    internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// Client whose call every async method awaits; because each call sits inside the try, a
        /// null client surfaces as a NullReferenceException that the general catch turns into a
        /// failed response.
        /// </summary>
        private readonly IBralaVo _bralaVo;
        /// <summary>
        /// Every use goes through ?., so a null logger only silences logging and never breaks a
        /// call.
        /// </summary>
        private readonly ILogger<BralaVoService> _logger;
        /// <summary>
        /// Shared holder of location, coordinate and user id; the setters below only write to it
        /// and never read it back.
        /// </summary>
        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// Stores the three dependencies as given, with no null checks.
        /// </summary>
        public BralaVoService(IBralaVo bralaVo, ILogger<BralaVoService> logger, IAuthenticationService authenticationService)
        {
            _bralaVo = bralaVo;
            _logger = logger;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// A non-null id also clears the coordinate, so this call never leaves both set. Passing
        /// null clears only the location: after SetCurrentCoordinate(c) and then
        /// SetCurrentLocation(null), the coordinate c remains.
        /// </summary>
        public void SetCurrentLocation(long? currentLocationId)
        {
            _authenticationService.CurrentLocation = currentLocationId;
            if (currentLocationId.HasValue)
            {
                _authenticationService.CurrentCoordinate = null;
            }
        }

        /// <summary>
        /// Mirror of SetCurrentLocation: a non-null coordinate clears the location, while null
        /// clears only the coordinate and leaves a location id such as 42 in place.
        /// </summary>
        public void SetCurrentCoordinate(Coordinate currentCoordinate)
        {
            _authenticationService.CurrentCoordinate = currentCoordinate;
            if (currentCoordinate != null)
            {
                _authenticationService.CurrentLocation = null;
            }
        }

        /// <summary>
        /// The id is stored as is, null included, and touches neither location nor coordinate.
        /// </summary>
        public void SetUserId(long? userId)
        {
            _authenticationService.UserId = userId;
        }

        /// <summary>
        /// Exceptions from the awaited call are converted into a failed response with a null Status
        /// rather than rethrown.
        /// </summary>
        public async Task<(BralaVoResponse response, Status status)> GetStatus()
        {
            try
            {
                var status = await _bralaVo.GetStatus();
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                // Refit API failures log status code and reason phrase as two separate entries;
                // the response body is not logged here and travels only inside the BralaVoResponse
                // built from the exception.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                // Reached for anything that is not a Refit ApiException, such as a failed
                // connection or a null client. The ApiException catch must stay first, because C#
                // rejects a general catch placed ahead of a more specific one. Only ex.Message
                // goes back to the caller, while the full exception text, stack trace included,
                // goes to the log.
                _logger?.LogError($"GetStatus exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// A null result or an empty uri string counts as success with a null url, so a null url
        /// does not by itself mean failure.
        /// </summary>
        public async Task<(BralaVoResponse response, Uri url)> GetResetPasswordUrl(string application)
        {
            try
            {
                // The language is read at call time, so the link follows whatever
                // CurrentLanguageHelper reports at that moment.
                var res = await _bralaVo.GetResetPasswordUrl(application, CurrentLanguageHelper.GetCurrentLanguage());

                if (res != null && !string.IsNullOrEmpty(res.uri))
                {
                    // UriKind.Absolute makes a relative or malformed string, such as "reset/abc"
                    // or one of only spaces, throw UriFormatException. The general catch returns
                    // that as a failed response carrying the exception's message.
                    Uri uri = new Uri(res.uri, UriKind.Absolute);

                    return (response: new BralaVoResponse(true), uri);
                }

                return (response: new BralaVoResponse(true), url: null);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), url: null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"GetResetPasswordUrl exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Same shape as GetStatus; the list from the client is passed on unchanged, and an empty
        /// list still comes with a successful response.
        /// </summary>
        public async Task<(BralaVoResponse response, List<ApplicationVersion> applicationVersions)> GetApplicationVersions()
        {
            try
            {
                var status = await _bralaVo.GetApplicationVersions();
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// An empty list here is still success, unlike the null list that comes with a failed
        /// response.
        /// </summary>
        public async Task<(BralaVoResponse response, List<LinkedUserOption> linkedUsersResponse)> GetLinkedUsers()
        {
            try
            {
                var linkedUsers = await _bralaVo.GetLinkedUsers();
                return (new BralaVoResponse(true), linkedUsers);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"linkedUsers exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The TagType is forwarded unchanged, and the string is whatever the client returned, so a
        /// successful response can still carry null or empty text.
        /// </summary>
        public async Task<(BralaVoResponse response, string activationInstructions)> GetActivationInstructions(TagType type)
        {
            try
            {
                var status = await _bralaVo.GetActivationInstructions(type);
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Returns the client's ApplicationTokenMo untouched; nothing here caches it, so each call
        /// goes to the client again.
        /// </summary>
        public async Task<(BralaVoResponse response, ApplicationTokenMo applicationToken)> GetApplicationToken()
        {
            try
            {
                var status = await _bralaVo.GetApplicationToken();
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The asset id is forwarded without any range check, so zero or negative ids reach the
        /// client as given.
        /// </summary>
        public async Task<(BralaVoResponse response, List<UnitScheduleStatusDueMo> unitScheduleStatuses)> GetAssetScheduleStatuses(long assetId)
        {
            try
            {
                var status = await _bralaVo.GetAssetScheduleStatuses(assetId);
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The search request goes to the client unchanged, null included, and the paged result is
        /// returned whole, with no page handling here.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<AssetSearchResult> assetSearchResult)> PostAssetSearch(AssetSearchRequest assetSearchRequest)
        {
            try
            {
                var status = await _bralaVo.PostAssetSearch(assetSearchRequest);
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The result is not inspected, so an asset that is not found shows only as whatever the
        /// client returns or throws.
        /// </summary>
        public async Task<(BralaVoResponse response, AssetInfoResponse assetInfoResponse)> PostAssetByCode(AssetInfoRequest assetInfoRequest)
        {
            try
            {
                var status = await _bralaVo.PostAssetByCode(assetInfoRequest);
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The whole list goes in one client call with no per-item handling, so one ApiException
        /// fails the entire batch and returns no partial results.
        /// </summary>
        public async Task<(BralaVoResponse response, List<AssetInfoResponse> assetInfoResponses)> PostAssetByCodeBatch(List<AssetInfoRequest> assetInfoRequests)
        {
            try
            {
                var status = await _bralaVo.PostAssetByCodeBatch(assetInfoRequests);
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// On success the long? slot holds whatever id the client returned; on failure it is null,
        /// so the response must be checked before treating a null id as meaningful.
        /// </summary>
        public async Task<(BralaVoResponse response, long? id)> PostUnitCreate(UnitCreateRequest unitCreateReques)
        {
            try
            {
                var status = await _bralaVo.PostUnitCreate(unitCreateReques);
                return (new BralaVoResponse(true), status);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (response: new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }
    }
}
