/*
 * Wraps calls on the _bralaVo client for inventory counts, licenses and cost/stock locations so
 * that exceptions from those calls are turned into return values instead of propagating. Each
 * method awaits one client call and returns a tuple of a BralaVoResponse status and the payload. A
 * Refit ApiException logs its status code and reason phrase and yields a response built from that
 * exception. Any other exception is logged in full and yields a failed response carrying its
 * message. The payload is null on failure, or true for the boolean availability call, so callers
 * must check the response first.
 */
using Microsoft.Extensions.Logging;
using DorvoRix.BralaVo.Contracts;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo
{
    internal partial class BralaVoService: IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// Sends the inventory save model and returns the client's UriMo on success; on failure the
        /// UriMo is null.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> PostInventory(InventorySaveMo request)
        {
            try
            {
                // The await sits inside the try so that a faulted task rethrows here and reaches
                // the handlers below; returning the task without awaiting it would let the
                // exception bypass both.
                var result = await _bralaVo.PostInventory(request);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                // Refit raises ApiException for a non-success HTTP status, and StatusCode logs as
                // the enum name, so a 404 logs "NotFound". This handler must come before the
                // general one because C# rejects a catch clause that an earlier clause already
                // covers.
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                // The response is built from the exception itself, so HTTP failure details reach
                // the caller, while the payload slot is null.
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                // Interpolating the exception writes its ToString output, which includes the type,
                // message and stack trace, but only Message is copied into the response. The
                // null-conditional call skips logging when _logger is null.
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Passes guid to the client without checking it, so an empty or unknown id surfaces only
        /// as a failed response.
        /// </summary>
        public async Task<(BralaVoResponse, InventoryCountsMo)> GetInventory(string guid)
        {
            try
            {
                var result = await _bralaVo.GetInventory(guid);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Forwards the paging request unchanged, so page size and numbering are whatever the
        /// client and server apply. The Missing and Unexpected methods below have the same shape
        /// and differ only in the client method they call.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostInventoryExpected(string guid, PagedRequest request)
        {
            try
            {
                var result = await _bralaVo.PostInventoryExpected(guid, request);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Returns the missing units of the inventory named by guid, one page per call.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostInventoryMissing(string guid, PagedRequest request)
        {
            try
            {
                var result = await _bralaVo.PostInventoryMissing(guid, request);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Returns the unexpected units of the inventory named by guid, one page per call.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostInventoryUnexpected(string guid, PagedRequest request)
        {
            try
            {
                var result = await _bralaVo.PostInventoryUnexpected(guid, request);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// On failure the list is null rather than empty, so a caller that iterates it without
        /// checking the response would throw.
        /// </summary>
        public async Task<(BralaVoResponse, System.Collections.Generic.List<CustomerLicenseMo>)> GetLicenses()
        {
            try
            {
                var result = await _bralaVo.GetLicenses();
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Fetches one page of damages for the numeric location id, using the same wrapping as the
        /// inventory calls.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<UnitDamageMo>)> PostDamagesAtLocation(long locationId, PagedRequest pagedRequest)
        {
            try
            {
                var result = await _bralaVo.PostDamagesAtLocation(locationId, pagedRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Returns the open-items summary for a location, or null with a failed response.
        /// </summary>
        public async Task<(BralaVoResponse, CostStockLocationOpenItemsSummaryMo)> GetOpenItemsAtLocation(long locationId)
        {
            try
            {
                var result = await _bralaVo.GetOpenItemsAtLocation(locationId);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Unlike the other methods, the payload is a non-nullable bool, and both failure paths
        /// return true. A caller that reads only the bool therefore sees locations as available
        /// after an error and must check the response to tell a real true apart from a failure.
        /// </summary>
        public async Task<(BralaVoResponse, bool)> GetLocationsAvailable()
        {
            try
            {
                var result = await _bralaVo.GetLocationsAvailable();
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                // True is returned here, not false, even though the request failed.
                return (new BralaVoResponse(apiEx), true);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), true);
            }
        }

        /// <summary>
        /// Delegates to the client's GetLocationById, so the method name and the client call
        /// differ. On failure the location is null.
        /// </summary>
        public async Task<(BralaVoResponse, CostStockLocationMo)> GetCostStockLocationsById(long id)
        {
            try
            {
                var result = await _bralaVo.GetLocationById(id);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Passes the scanned QR code string to the client as it is; a code that matches no
        /// location shows up as a failed response or a null location, depending on the client.
        /// </summary>
        public async Task<(BralaVoResponse, CostStockLocationMo)> GetCostStockLocationsByQrCode(string qrCode)
        {
            try
            {
                var result = await _bralaVo.GetCostStockLocationsByQrCode(qrCode);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException apiEx)
            {
                _logger?.LogError(apiEx.StatusCode.ToString());
                _logger?.LogError(apiEx.ReasonPhrase);
                return (new BralaVoResponse(apiEx), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

    }
}
