/*
 * Turns each order, stock-location and offline-data call on the _bralaVo client into a result
 * tuple instead of a thrown exception. Every public method awaits one matching client method,
 * passes its arguments through unchanged, and pairs a BralaVoResponse with the payload. On success
 * the response is built with true and the payload is whatever the client returned. A
 * Refit.ApiException has its status code and reason phrase logged and is handed to the
 * BralaVoResponse constructor. Any other exception is logged in full and becomes a failed response
 * carrying no status code, only the message; in both failure paths the payload is the type's
 * default value. The methods share only the _bralaVo client and the optional _logger and need no
 * call order among themselves.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;

namespace DorvoRix.BralaVo
{
    partial class BralaVoService : IOnlineBralaVoService,IBralaVoService
    {
        /// <summary>
        /// This method returns with a List of Cost Stock Locations
        /// </summary>
        public async Task<(BralaVoResponse result, PagedResponse<CostStockLocationMo> data)> PostCostStockLocationsSearch(CostStockLocationSearchRequest costStockLocationSearchRequest)
        {
            try
            {
                // The await sits inside the try, so a fault in the request or in reading its
                // result is caught below rather than surfacing from the returned task; the search
                // request is forwarded as given, with no null check here.
                var costStockLocation = await _bralaVo.PostCostStockLocationsSearch(costStockLocationSearchRequest);
                // The success response is created only after the await finishes without throwing,
                // so a true flag always travels with whatever payload the client returned; this
                // method does not inspect that payload.
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, costStockLocation);
            }
            catch (Refit.ApiException ex)
            {
                // Refit raises ApiException when the HTTP reply has an unsuccessful status;
                // StatusCode.ToString() logs the enum name, so a 404 reply is logged as NotFound.
                // The null-conditional operator skips logging when no logger is set.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // The whole exception is passed on, leaving it to BralaVoResponse to decide what
                // of the HTTP failure the caller sees.
                var draverenResponse = new BralaVoResponse(ex);

                // The data slot gets the type's default value, so callers must test the result
                // before reading the page.
                return (draverenResponse, default(PagedResponse<CostStockLocationMo>));
            }
            catch (Exception ex)
            {
                // This clause must stay after the ApiException one, because C# rejects a catch
                // that follows one for its base type; it takes every other failure, cancellation
                // exceptions included, and interpolates the full exception with its stack trace.
                _logger?.LogError($"applicationVersions exception; {ex}");
                // No HTTP status is known on this path, so a null status code is passed along with
                // only the exception message.
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(PagedResponse<CostStockLocationMo>));
            }
        }

        /// <summary>
        /// This method returns with a List of Units At Location
        /// </summary>
        public async Task<(BralaVoResponse result, PagedResponse<UnitSummaryMo> data)> PostUnitsAtLocation(long locationId, PagedRequest request)
        {
            try
            {
                // locationId and the paging request go to the client unchanged; no range check on
                // either is made here.
                var unitsAtLocation = await _bralaVo.PostUnitsAtLocation(locationId, request);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, unitsAtLocation);
            }
            catch (Refit.ApiException ex)
            {
                // Status and reason are written as two separate log entries, in that order, for
                // the same failure.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                // A default page here marks failure, which differs from a successful result whose
                // page simply has no items, because only the flag tells them apart.
                return (draverenResponse, default(PagedResponse<UnitSummaryMo>));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(PagedResponse<UnitSummaryMo>));
            }
        }

        /// <summary>
        /// This method returns a OfflineData object
        /// </summary>
        public async Task<(BralaVoResponse result, OfflineDataWrapper offlineData)> GetOfflineData()
        {
            try
            {
                // No argument is sent; the wrapper the client returns is passed back untouched.
                var responseOfflineData = await _bralaVo.GetOfflineData();
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseOfflineData);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                // On failure the wrapper is default, so a caller cannot tell a failed fetch from
                // the data alone; only the response flag says so.
                return (draverenResponse, default(OfflineDataWrapper));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(OfflineDataWrapper));
            }
        }

        /// <summary>
        /// This method upload offline data
        /// </summary>
        public async Task<(BralaVoResponse result, UriMo uri)> PostOfflineData(OfflineDataUpload dataUpload)
        {
            try
            {
                // The upload object is sent as is, and the UriMo the client replies with becomes
                // the upload result.
                var responseUri = await _bralaVo.PostOfflineData(dataUpload);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseUri);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                // A failed upload yields a default UriMo, so any later use of the returned address
                // must be guarded by the flag.
                return (draverenResponse, default(UriMo));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(UriMo));
            }
        }

        /// <summary>
        /// This method returns with a List of Cost Stock Location Orders
        /// </summary>
        public async Task<(BralaVoResponse result, PagedResponse<OrderPickerResponse> data)> GetCslOrders(long cslId, OrderStatus type)
        {
            try
            {

                // The location id and the OrderStatus filter go to the client in that argument
                // order, and the filter is not checked here.
                var cslOrders  = await _bralaVo.GetCslOrders(cslId, type);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, cslOrders);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // Like the other methods, a failed query returns a default page rather than a
                // partial one.
                var draverenResponse = new BralaVoResponse(ex);

                return (draverenResponse, default(PagedResponse<OrderPickerResponse>));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(PagedResponse<OrderPickerResponse>));
            }
        }

        /// <summary>
        /// Saves (adds or updates) an order item
        /// </summary>
        public async Task<(BralaVoResponse result, UriMo uri)> PostOrderItemSave(SaveOrderItemMo saveOrderItemMo)
        {
            try
            {

                // One call covers both adding and updating an item; which of the two happens is
                // not decided in this method but from the content of saveOrderItemMo beyond it.
                var responseOrders = await _bralaVo.PostOrderItemSave(saveOrderItemMo);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseOrders);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                return (draverenResponse, default(UriMo));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(UriMo));
            }
        }

        /// <summary>
        /// Post an order: the order with currently open status will be saved. The Order is returned (and processed) in the submit Order response
        /// </summary>
        public async Task<(BralaVoResponse result, Order Order)> PostOrderCreate(OrderMo orderMo)
        {
            try
            {

                // The Order the client returns is handed straight back; orderMo itself is not kept
                // or changed here.
                var responseOrders = await _bralaVo.PostOrderCreate(orderMo);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseOrders);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                // A failed create returns a default Order, so no order object exists for the
                // caller to work with.
                return (draverenResponse, default(Order));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(Order));
            }
        }

        /// <summary>
        /// Cancels (or deletes) an order
        /// </summary>
        public async Task<(BralaVoResponse result,UriMo uri)> PutOrderCancel(long orderId)
        {
            try
            {
                // Only the order id is sent; a failed cancel gives a false result with a default
                // UriMo, and nothing here retries.
                var uri = await _bralaVo.PutOrderCancel(orderId);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, uri);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);
               
                return (draverenResponse, default(UriMo));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(UriMo));
            }
        }

        /// <summary>
        /// Returns an order's details with its associated items
        /// </summary>
        public async Task<(BralaVoResponse result, Order order)> GetOrderDetails(long orderId)
        {
            try
            {
                // The order with its items comes from a single client call; no second request
                // fetches the items separately.
                var responseOrder = await _bralaVo.GetOrderDetails(orderId);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseOrder);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                return (draverenResponse, default(Order));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(Order));
            }
        }

        /// <summary>
        /// Posts an update to an Order (order type may be different from current type)
        /// </summary>
        public async Task<(BralaVoResponse result, UriMo uri)> PutOrderUpdate(long orderId, SaveOrderMo saveOrderMo, OrderStatus  type)
        {
            try
            {
                // The target OrderStatus travels as its own argument beside saveOrderMo, so the
                // caller picks the status independently of the order body.
                var responseOrder = await _bralaVo.PutOrderUpdate(orderId, saveOrderMo, type);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseOrder);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                return (draverenResponse, default(UriMo));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(UriMo));
            }
        }

        /// <summary>
        /// This method returns with a List of Orders
        /// </summary>
        public async Task<(BralaVoResponse result, PagedResponse<ResponseRecentOrders> orders)> GetOrders(OrderRequestType type)
        {
            try
            {
                // Only the request type is sent; no paging arguments are passed from here.
                var responseOrders = await _bralaVo.GetOrders( type);
                var draverenResponse = new BralaVoResponse(true);

                return (draverenResponse, responseOrders);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                var draverenResponse = new BralaVoResponse(ex);

                return (draverenResponse, default(PagedResponse<ResponseRecentOrders>));
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                // A failure yields a default page with no orders, which callers must not mistake
                // for an empty order list.
                var draverenResponse = new BralaVoResponse(false, default(System.Net.HttpStatusCode?), ex.Message);
                return (draverenResponse, default(PagedResponse<ResponseRecentOrders>));
            }
        }

    }
}
