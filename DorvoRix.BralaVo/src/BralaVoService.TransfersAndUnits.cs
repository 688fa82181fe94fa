/*
 * Wraps calls for time registration batches, lock checks, transfers and units so that each outcome
 * comes back as a value. Each public method awaits the matching method on _bralaVo, passing its
 * arguments through unchanged, and pairs the result with a success BralaVoResponse. A Refit
 * ApiException is logged by status code and reason phrase and then wrapped whole. Any other
 * exception is logged in full and reduced to its message. The methods share only _bralaVo and the
 * optional _logger, keep no state between calls, and need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Refit;
using DorvoRix.BralaVo.Contracts;

namespace DorvoRix.BralaVo
{
    partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// Every method in this class follows one pattern: Refit errors and all other exceptions
        /// are caught and turned into a BralaVoResponse, so callers never see an exception and must
        /// check the response before using the second tuple item.
        /// </summary>
        public async Task<(BralaVoResponse response, HoursBatchResponse hoursBatchResponse)> PostTimeRegistrationSetBatchHours(HoursBatchRequest hoursBatchRequest)
        {
            // The try covers only the awaited call and the success tuple, so a failure from the
            // call never reaches the success return.
            try
            {
                var hoursBatchResponse = await _bralaVo.PostTimeRegistrationSetBatchHours(hoursBatchRequest);

                return (new BralaVoResponse(true), hoursBatchResponse);
            }
            catch (ApiException ex)
            {
                // The null-conditional operator skips logging when no logger is set. Status code
                // and reason phrase are written as two separate entries, and the response body is
                // not logged here.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // The ApiException is handed to BralaVoResponse so the server's error reaches the
                // caller. The payload is always null on this path.
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                // Catch order matters: ApiException derives from Exception, so it must be caught
                // first, and the compiler rejects the reverse order. This general catch takes
                // anything else the call throws. The full exception text, with stack trace, goes
                // to the log.
                _logger?.LogError($"applicationVersions exception; {e}");
                // false marks failure and only e.Message is handed on as the third argument; the
                // payload is null, as on the ApiException path.
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, LockStatusResponse lockStatusResponse)> PostTimeRegistrationCheckLocked(CheckLockStatusRequest checkLockStatusRequest)
        {
            try
            {
                // The request object is forwarded as is, with no null check here, so any error it
                // causes comes back through the catches below.
                var lockStatusResponse = await _bralaVo.PostTimeRegistrationCheckLocked(checkLockStatusRequest);

                return (new BralaVoResponse(true), lockStatusResponse);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"applicationVersions exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, PagedResponse<TransferOverviewMo> pagedTransfersResponse)> PostOpenTransfers(
            long locationId,
            PagedRequest pagedRequest)
        {
            try
            {
                // locationId and pagedRequest go to the call unchanged; page numbers and sizes are
                // not checked here.
                var pagedTransfersResponse =  await _bralaVo.PostOpenTransfers(locationId, pagedRequest);

                return (new BralaVoResponse(true), pagedTransfersResponse);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"applicationVersions exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, UriMo uriMo)> PostTransfers(
            TransferCreateRequest transferCreateRequest)
        {
            try
            {
                // The returned UriMo is passed back untouched, so a success response pairs with
                // whatever the call returned, even null.
                var uriMo =  await _bralaVo.PostTransfers(transferCreateRequest);

                return (new BralaVoResponse(true), uriMo);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"applicationVersions exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, TransferMo transferMo)> Gettransfer(string guid)
        {
            try
            {
                // guid is sent as given, with no format or null check. A malformed value therefore
                // shows up only as a failure response from one of the catches.
                var transferMo =  await _bralaVo.Gettransfer(guid);

                return (new BralaVoResponse(true), transferMo);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"applicationVersions exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        /// <summary>
        /// There is no payload to return, so the BralaVoResponse alone tells whether the
        /// confirmation was accepted.
        /// </summary>
        public async Task<BralaVoResponse> PostTransferConfirm(TransferConfirmRequest transferConfirmRequest)
        {
            try
            {
                // The call's result, if any, is not used. Completing without an exception is the
                // only thing that counts as success.
                await _bralaVo.PostTransferConfirm(transferConfirmRequest);

                return new BralaVoResponse(true);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return new BralaVoResponse(ex);
            }
            catch (Exception e)
            {
                _logger?.LogError($"applicationVersions exception; {e}");
                return new BralaVoResponse(false, null, e.Message);
            }
        }

        public async Task<(BralaVoResponse response, UnitUnresolvedItemsSummaryMo unitUnresolvedItemsSummaryMo)> GetOpenItemsByUnit(
            long unitId)
        {
            try
            {
                // unitId is not range-checked, so zero or negative ids reach the call as they are.
                var unitUnresolvedItemsSummaryMo =  await _bralaVo.GetOpenItemsByUnit(unitId);

                return (new BralaVoResponse(true), unitUnresolvedItemsSummaryMo);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                // From this method on, the log prefix differs from the one used by the earlier
                // methods, so log searches must cover both prefixes.
                _logger?.LogError($"exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, PagedResponse<UnitEntitySummaryMo> unitEntitySummaryMos)> PostUnitsSearch(
            EntitySearchRequest request)
        {
            try
            {
                // The paged result is returned whole; no paging or filtering happens in this
                // layer.
                var unitEntitySummaryMos =  await _bralaVo.PostUnitsSearch(request);

                return (new BralaVoResponse(true), unitEntitySummaryMos);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, UnitEntitySummaryMo unitEntitySummaryMo)> PostUnitByCode(
            EntityScanRequest request)
        {
            try
            {
                // The scan request goes to the call unchanged, and the single summary comes back
                // as is.
                var unitEntitySummaryMo =  await _bralaVo.PostUnitByCode(request);

                return (new BralaVoResponse(true), unitEntitySummaryMo);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        /// <summary>
        /// odometer is long?, so null appears on every failure path and also under a success
        /// response if the call returns null. Check the response before reading the value.
        /// </summary>
        public async Task<(BralaVoResponse response, long? odometer)> GetUnitOdometer(long unitId)
        {
            try
            {
                var odometer =  await _bralaVo.GetUnitOdometer(unitId);

                return (new BralaVoResponse(true), odometer);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // Here null is the empty value of the nullable long, not a missing object.
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        public async Task<(BralaVoResponse response, List<UnitMomentMo> unitMomentMos)> PostUnitMoments(UnitMomentsRequest request)
        {
            try
            {
                // The list is returned as received. On failure it is null rather than empty, so
                // callers that iterate it must check the response first.
                var unitMomentMos =  await _bralaVo.PostUnitMoments(request);

                return (new BralaVoResponse(true), unitMomentMos);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                _logger?.LogError($"exception; {e}");
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }
    }
}
