/*
 * Wraps each call on the shared _bralaVo field so that callers get back a status object and a
 * payload as a tuple, instead of having to catch exceptions. Every method awaits exactly one
 * _bralaVo call and passes its arguments through unchanged. On success it pairs new
 * BralaVoResponse(true) with the returned value. A Refit ApiException is logged as its status code
 * and reason phrase, then wrapped in BralaVoResponse(ex); any other exception is logged in full
 * and turned into BralaVoResponse(false, null, ex.Message). In both failure cases the payload is
 * default, and the methods share no state beyond _bralaVo and _logger.
 */
using Microsoft.Extensions.Logging;
using Refit;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo
{
    internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// Returns the list from _bralaVo.PostLeaveVehicle with a status. Check the BralaVoResponse
        /// before reading the list, because a failure gives a null list, not a thrown exception.
        /// </summary>
        public async Task<(BralaVoResponse? response, List<TimeIdentificationResponse>? result)> PostLeaveVehicle(LeaveVehicleRequest request)
        {
            try
            {
                var result = await _bralaVo.PostLeaveVehicle(request);
                // The success status means only that no exception was thrown. If the call itself
                // returns null, that null is still paired with BralaVoResponse(true).
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                // ApiException must be caught before Exception because it derives from it. If the
                // order were swapped, the general clause would catch it first and C# would reject
                // the unreachable clause. The null-conditional calls skip logging without error
                // when _logger is null.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // The whole ApiException goes to the BralaVoResponse constructor, not just the two
                // logged fields, so the caller gets more than the log shows.
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                // Interpolating the exception calls its ToString, so the log gets the type,
                // message and stack trace, while only ex.Message reaches the caller.
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }
        
        /// <summary>
        /// Follows the same pattern for an ad hoc check-in. A failed call gives a null
        /// CheckinResponse rather than an exception.
        /// </summary>
        public async Task<(BralaVoResponse? response, CheckinResponse? result)> PostAdHocCheckin(AdHocCheckinRequest request)
        {
            try
            {
                var result = await _bralaVo.PostAdHocCheckin(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// This tuple names its elements Model and json, not response and result as elsewhere.
        /// Callers that read elements by name must use these names.
        /// </summary>
        public async Task<(BralaVoResponse? Model, CreatePersonResponse? json)> PostTimeCreatePerson(CreatePersonRequest request)
        {
            try
            {
                var result = await _bralaVo.PostTimeCreatePerson(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// personId is forwarded without checks here, so a zero or negative id reaches the remote
        /// call. Any rejection comes back only as a failed BralaVoResponse.
        /// </summary>
        public async Task<(BralaVoResponse? response, PersonTimeStateMo? result)> GetTimeCurrentState(long personId)
        {
            try
            {
                var result = await _bralaVo.GetTimeCurrentState(personId);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }
        
        /// <summary>
        /// Forwards both personId and request unchanged. A null request is not caught here and
        /// fails only if the _bralaVo call throws, which then shows up as a failed status.
        /// </summary>
        public async Task<(BralaVoResponse? response, List<TimeIdentificationMo>? result)> GetTimeStatusHistory(long personId, StatusHistoryRequest request)
        {
            try
            {
                var result = await _bralaVo.GetTimeStatusHistory(personId, request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// Returns the list of time statuses from the call, or null on failure. An empty list on
        /// success stays distinct from the null returned on failure.
        /// </summary>
        public async Task<(BralaVoResponse? response, List<TimeStatusMo>? result)> PostTimeStatuses(TimeStatusRequest request)
        {
            try
            {
                var result = await _bralaVo.PostTimeStatuses(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// statusId and request are passed on in that order. Neither is checked locally before the
        /// call.
        /// </summary>
        public async Task<(BralaVoResponse? response, TimeStatusDetailsMo? result)> PostTimeStatusesDetails(long statusId, TimeStatusDetailsRequest request)
        {
            try
            {
                var result = await _bralaVo.PostTimeStatusesDetails(statusId, request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// Returns the access check result as the call gives it. This method adds no default access
        /// decision when the call fails, so the caller must handle the null payload itself.
        /// </summary>
        public async Task<(BralaVoResponse? response, ActivityAccessResponse? result)> PostTimeRegistrationActivitiesHasAccess(ActivityAccessRequest activityAccessRequest)
        {
            try
            {
                var result = await _bralaVo.PostTimeRegistrationActivitiesHasAccess(activityAccessRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// Makes a single call and returns the PagedResponse unchanged. Any further pages need
        /// further calls from the caller.
        /// </summary>
        public async Task<(BralaVoResponse? response, PagedResponse<ActivityMo>? result)> PostTimeRegistrationActivities(ActivitySearchRequest activitySearchRequest)
        {
            try
            {
                var result = await _bralaVo.PostTimeRegistrationActivities(activitySearchRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// Takes no arguments. Each call reaches _bralaVo again because nothing here caches the
        /// configuration.
        /// </summary>
        public async Task<(BralaVoResponse? response, ConfigurationMo? result)> GetTimeRegistrationConfiguration()
        {
            try
            {
                var result = await _bralaVo.GetTimeRegistrationConfiguration();
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }

        /// <summary>
        /// Returns the list from GetSubordinates, or null when either catch clause runs. On failure
        /// the caller sees the same BralaVoResponse shapes as for every other method here.
        /// </summary>
        public async Task<(BralaVoResponse? response, List<PersonMo>? result)> GetSubordinates()
        {
            try
            {
                var result = await _bralaVo.GetSubordinates();
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), default);
            }
            catch (Exception ex)
            {
                // The log text is the same in every method, so the logged stack trace is what
                // shows which method failed.
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), default);
            }
        }
    }
}
