/*
 * Wraps each _bralaVo call in a try/catch so that callers get a (status, data) tuple instead of an
 * exception. Every method follows the same path: await the call, and on success pair the body with
 * a true BralaVoResponse. A Refit.ApiException is logged and turned into a status built from the
 * exception. Any other exception is logged with full detail and reduced to a false status carrying
 * only its message. Data is null in both failure cases. The methods share only _bralaVo and the
 * optional _logger, and need no call order.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;

namespace DorvoRix.BralaVo
{
    internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        #region Methods

        /// <summary>
        /// Callers should test the returned BralaVoResponse before reading data, because data is
        /// null whenever a catch branch runs.
        /// </summary>
        public async Task<(BralaVoResponse response, PermissionProfileMo data)> GetPermissions()
        {
            try
            {
                // The await sits inside the try, so a faulted task rethrows its exception here and
                // one of the catch blocks below handles it.
                var body = await _bralaVo.GetPermissions();
                // The body is returned as _bralaVo produced it, with no checks or copying, next to
                // a bare success flag.
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                // The status code and reason phrase are logged as two separate entries. The
                // exception is then turned into the status through the
                // BralaVoResponse(ApiException) constructor, so the HTTP details reach the caller
                // without an exception escaping.
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                // Unlike the generic branch, this status is built from the whole exception rather
                // than from a message string.
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                // This handler must stay after the ApiException handler; C# rejects a general
                // catch placed before a more specific one. Anything that is not an ApiException
                // lands here, including cancellations.
                _logger?.LogError($"applicationVersions exception; {ex}");
                // Only ex.Message reaches the caller. The stack trace and inner exceptions appear
                // only in the log line above, and only when _logger is not null.
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The id is forwarded unchanged, so zero or negative values are left for the remote side
        /// to reject. Such a rejection comes back through the ApiException branch.
        /// </summary>
        public async Task<(BralaVoResponse response, PersonSummaryMo data)> GetPerson(long id)
        {
            try
            {
                var body = await _bralaVo.GetPerson(id);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                // The same log text is used in every method here, so these entries do not say
                // which call failed.
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// A null request is not checked here and is passed straight to _bralaVo. Any failure that
        /// causes still comes back as a false status instead of an exception.
        /// </summary>
        public async Task<(BralaVoResponse response, PersonSummaryMo data)> PostPersonsScan(EntityScanRequest request)
        {
            try
            {
                var body = await _bralaVo.PostPersonsScan(request);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// When the call fails, data is null rather than an empty page. Callers must tell "no
        /// results" apart from "request failed" by checking the status.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<PersonSummaryMo> data)> PostPersonsSearch(EntitySearchRequest request)
        {
            try
            {
                var body = await _bralaVo.PostPersonsSearch(request);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// This is the project counterpart of PostPersonsScan and uses the same error mapping. It
        /// yields a single ProjectCodeMo, or null on failure.
        /// </summary>
        public async Task<(BralaVoResponse response, ProjectCodeMo data)> PostProjectsScan(ProjectCodeScanRequest request)
        {
            try
            {
                var body = await _bralaVo.PostProjectsScan(request);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// This is the paged project search. As with PostPersonsSearch, the page object is passed
        /// through untouched and becomes null only when an exception is caught.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<ProjectCodeMo> data)> PostProjectsSearch(ProjectCodeSearchRequest request)
        {
            try
            {
                var body = await _bralaVo.PostProjectsSearch(request);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The siteId is forwarded without checks, and the result is whatever project _bralaVo
        /// returns for that site.
        /// </summary>
        public async Task<(BralaVoResponse response, ProjectCodeMo data)> GetProjectBySite(long siteId)
        {
            try
            {
                var body = await _bralaVo.GetProjectBySite(siteId);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// This method takes no arguments, so the person returned is determined entirely inside
        /// _bralaVo.
        /// </summary>
        public async Task<(BralaVoResponse response, PersonSummaryMo data)> GetRelatedPerson()
        {
            try
            {
                // The call has no parameters, so the shared catch logic is the only local
                // behaviour this wrapper adds.
                var body = await _bralaVo.GetRelatedPerson();
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The request goes straight through, with no local validation of its contents.
        /// </summary>
        public async Task<(BralaVoResponse response, ReverseGeocodingResponse data)> PostReverseGeocoding(ReverseGeocodingRequest request)
        {
            try
            {
                var body = await _bralaVo.PostReverseGeocoding(request);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }
        /// <summary>
        /// On failure the list is null rather than empty, so calling code that enumerates data
        /// without checking the status would throw.
        /// </summary>
        public async Task<(BralaVoResponse response, List<ScheduleSummaryMo> data)> PostLoadSchedules(UnitSchedulesRequest unitSchedulesRequest)
        {
            try
            {
                var body = await _bralaVo.PostLoadSchedules(unitSchedulesRequest);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }
        /// <summary>
        /// The schedules for assetId come back as a list from _bralaVo, under the same rule: null
        /// data on any caught exception.
        /// </summary>
        public async Task<(BralaVoResponse response, List<UnitScheduleDueMo> data)> GetSchedules(long assetId)
        {
            try
            {
                var body = await _bralaVo.GetSchedules(assetId);
                return (new BralaVoResponse(true), body);

            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        #endregion Methods
    }
}
