/*
 * Each public method forwards one request to the _bralaVo client and turns the outcome into a
 * tuple of a BralaVoResponse status and the returned data, so no exception from that call reaches
 * the caller. On success the status is built with true and the data passes through unchanged. On
 * an ApiException the status is built from that exception and the data is null. On any other
 * exception the status carries false and the exception's message, and the data is again null. The
 * methods share only the _bralaVo and _logger fields and need no call order among themselves.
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
        /// Returns schedule summaries for the units in the request. It differs from the
        /// PostSchedule(long) overload only by its argument type, so passing a long selects the
        /// other method.
        /// </summary>
        public async Task<(BralaVoResponse response, List<ScheduleSummaryMo> schedules)> PostSchedule(UnitsSchedulesRequest unitsSchedulesRequest)
        {
            try
            {
                // The await makes a failure of the asynchronous call surface here inside the try,
                // so both catch clauses below handle it instead of it escaping in the returned
                // task.
                var schedules = await _bralaVo.PostSchedule(unitsSchedulesRequest);
                return (new BralaVoResponse(true), schedules);
            }
            catch (ApiException ex)
            {
                // The null-conditional calls skip logging when _logger is null, and the method
                // still returns its failure tuple. The status code is logged as the HttpStatusCode
                // enum's ToString text, for example NotFound for 404.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                // This clause must stay after the ApiException clause because ApiException derives
                // from Exception. It takes every other exception, such as a TaskCanceledException
                // if one is thrown, and maps it to a false status.
                _logger?.LogError($"applicationVersions exception; {ex}");
                // The log gets ex.ToString(), with the type, stack trace and inner exceptions, but
                // the caller sees only ex.Message. The null second argument is passed to
                // BralaVoResponse as given.
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The page is returned as received, so any paging state lives in the PagedResponse and the
        /// request. Nothing here reads or advances pages.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<UnitScheduleDueMo> paged)> PostSchedulesNextDue(ScheduleNextDueRequest scheduleNextDueRequest)
        {
            try
            {
                var paged = await _bralaVo.PostSchedulesNextDue(scheduleNextDueRequest);
                return (new BralaVoResponse(true), paged);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // Callers must check the response before using paged, because this and the generic
                // catch both return null for it.
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// A success status does not mean schedule is non-null. Whatever the client returns,
        /// including null, is passed through with true.
        /// </summary>
        public async Task<(BralaVoResponse response, ScheduleMo schedule)> GetSchedule(long scheduleId)
        {
            try
            {
                var schedule = await _bralaVo.GetSchedule(scheduleId);
                return (new BralaVoResponse(true), schedule);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Although it shares a name with the request-based overload, this method takes only the
        /// schedule id and yields a list of ScheduleDetail.
        /// </summary>
        public async Task<(BralaVoResponse response, List<ScheduleDetail> details)> PostSchedule(long scheduleId)
        {
            try
            {
                var details = await _bralaVo.PostSchedule(scheduleId);
                return (new BralaVoResponse(true), details);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Both ids and newValue are forwarded unchanged and nothing is checked here, so invalid
        /// ids show up only as a failure status from the client call.
        /// </summary>
        public async Task<(BralaVoResponse response, UriMo uri)> PostScheduleChecklistItem(long scheduleId, long itemId, NewCustomFieldValueMo newValue)
        {
            try
            {
                var uri = await _bralaVo.PostScheduleChecklistItem(scheduleId, itemId, newValue);
                return (new BralaVoResponse(true), uri);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The scan yields a single SiteMo, unlike PostSitesSearch, which returns a page of sites.
        /// </summary>
        public async Task<(BralaVoResponse response, SiteMo sites)> PostSitesScan(SiteScanRequest request)
        {
            try
            {
                var sites = await _bralaVo.PostSitesScan(request);
                return (new BralaVoResponse(true), sites);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, PagedResponse<SiteMo> paged)> PostSitesSearch(SiteSearchRequest request)
        {
            try
            {
                var paged = await _bralaVo.PostSitesSearch(request);
                return (new BralaVoResponse(true), paged);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The wrapping is the same as in the other methods. The entity details come back as one
        /// EntityDetailResponse, which is null on any failure.
        /// </summary>
        public async Task<(BralaVoResponse response, EntityDetailResponse detail)> PostEntityDetails(EntityDetailRequest request)
        {
            try
            {
                var detail = await _bralaVo.PostEntityDetails(request);
                return (new BralaVoResponse(true), detail);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// The locationId is passed straight to the client, so a zero or negative id is not
        /// rejected here.
        /// </summary>
        public async Task<(BralaVoResponse response, LocationGeoInfo detail)> GetLocationGeoInfo(long locationId)
        {
            try
            {
                var detail = await _bralaVo.GetLocationGeoInfo(locationId);
                return (new BralaVoResponse(true), detail);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, PagedResponse<LocationSearchItem> paged)> PostSearchLocations(LocationSearchRequest request)
        {
            try
            {
                var paged = await _bralaVo.PostSearchLocations(request);
                return (new BralaVoResponse(true), paged);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Groups are searched with the shared CommonSearchRequest type rather than a
        /// group-specific request. The result is paged like the site and location searches.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<GroupMo> paged)> PostSearchGroups(CommonSearchRequest request)
        {
            try
            {
                var paged = await _bralaVo.PostSearchGroups(request);
                return (new BralaVoResponse(true), paged);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }
    }
}
