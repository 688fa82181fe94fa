/*
 * Each public method forwards its arguments unchanged to the matching method on _bralaVo, awaits
 * it, and returns a tuple of a BralaVoResponse and the result instead of throwing. A success
 * builds the response from true and passes the client's result through; a failure puts null in the
 * second item. Refit's ApiException is caught first and becomes a response built from the
 * exception; any other exception becomes a response built from false, null and its message.
 * Callers must check the first item before using the second. Logging goes through _logger with
 * null-conditional calls, so a null logger skips logging without failing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Refit;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;




namespace DorvoRix.BralaVo
{
    internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// On success the UriMo is exactly what the client returned. On any caught failure it is
        /// null, so the response, not the UriMo, tells success from failure.
        /// </summary>
        public async Task<(BralaVoResponse response, UriMo uriMo)> PostDamage(DamageCreateRequest damageCreateRequest)
        {
            try
            {
                // The await sits inside the try, so faults raised while the request runs reach the
                // catch clauses along with synchronous throws.
                var result = await _bralaVo.PostDamage(damageCreateRequest);
                return (new BralaVoResponse(true), result);

            }
            catch (ApiException ex)
            {
                // Refit's ApiException means the server answered with a non-success status; only
                // the status code and reason phrase are logged, not the response body, so server
                // error details reach the caller only through the BralaVoResponse built from the
                // exception.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // The API failure is handed to BralaVoResponse whole, so the caller can inspect it
                // there without reading the log.
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                // Interpolating ex calls its ToString, which logs type, message, inner exceptions
                // and stack trace. The fixed prefix is the same in every catch here, so this text
                // is what tells the calls apart in the log.
                _logger?.LogError($"applicationVersions exception; {ex}");
                // Only ex.Message reaches the caller. The stack trace is kept in the log alone.
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }


        /// <summary>
        /// The guid is passed through as given, including null or empty, with no check here. Any
        /// rejection comes back as one of the two failure tuples.
        /// </summary>
        public async Task<(BralaVoResponse response, DamageMo damageMo)> GetDamagesDetails(string guid)
        {
            try
            {
                var result = await _bralaVo.GetDamagesDetails(guid);
                return (new BralaVoResponse(true), result);

            }
            catch (ApiException ex)
            {
                // ApiException derives from Exception, so this clause must stay before the general
                // one. The compiler rejects the reverse order because the later clause could never
                // be reached.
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
        /// Same shape as PostDamage: a UriMo on success and null on failure, with the request
        /// object forwarded untouched.
        /// </summary>
        public async Task<(BralaVoResponse response, UriMo uriMo)> PostDamagesFix(DamageFixRequest damageFixRequest)
        {
            try
            {
                var result = await _bralaVo.PostDamagesFix(damageFixRequest);
                return (new BralaVoResponse(true), result);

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
        /// The EcoScoresResponse is returned as the client produced it. No field of it is read or
        /// checked here.
        /// </summary>
        public async Task<(BralaVoResponse response, EcoScoresResponse ecoScoresResponse)> PostEcoScores(EcoScoresRequest ecoScoresRequest)
        {
            try
            {
                var result = await _bralaVo.PostEcoScores(ecoScoresRequest);
                return (new BralaVoResponse(true), result);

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
        /// The ExecutionSaveMo goes to the client unchanged. The returned UriMo is null whenever
        /// the first item reports failure.
        /// </summary>
        public async Task<(BralaVoResponse response, UriMo uriMo)> PostScheduleExecution(ExecutionSaveMo executionSaveMo)
        {
            try
            {
                var result = await _bralaVo.PostScheduleExecution(executionSaveMo);
                return (new BralaVoResponse(true), result);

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
        /// assetId and the request are forwarded in the same order the client method takes them.
        /// Paging choices inside executionHistoryRequest are applied by the client or server, not
        /// here.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<ExecutionSummaryMo> executionSummaryMos)> PostEventHistory(long assetId, ExecutionHistoryRequest executionHistoryRequest)
        {
            try
            {
                var result = await _bralaVo.PostEventHistory(assetId, executionHistoryRequest);
                return (new BralaVoResponse(true), result);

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
        /// Both ids are forwarded as given, with no range check on zero or negative values. A page
        /// of ExecutionDataMo comes back on success.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<ExecutionDataMo> executionDataMos)> GetScheduleExecution(long assetId, long executionId)
        {
            try
            {
                var result = await _bralaVo.GetScheduleExecution(assetId, executionId);
                return (new BralaVoResponse(true), result);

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
        /// The search request is forwarded whole, and the paged EntitySummaryMo result is returned
        /// without filtering.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<EntitySummaryMo> entitySummaryMos)> PostFencesSearch(EntitySearchRequest request)
        {
            try
            {
                var result = await _bralaVo.PostFencesSearch(request);
                return (new BralaVoResponse(true), result);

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
        /// deviceId and firmwareVersion pass straight through. The FirmwareMo is null on failure.
        /// </summary>
        public async Task<(BralaVoResponse response, FirmwareMo firmwareMo)> GetFirmware(long deviceId, int firmwareVersion)
        {
            try
            {
                var result = await _bralaVo.GetFirmware(deviceId, firmwareVersion);
                return (new BralaVoResponse(true), result);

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
        /// The second item is a plain string. A null there can mean a failure, or a null from the
        /// client on success, so check the response first.
        /// </summary>
        public async Task<(BralaVoResponse response, string metaData)> PostFirmware(long deviceId, int firmwareVersion)
        {
            try
            {
                var result = await _bralaVo.PostFirmware(deviceId, firmwareVersion);
                return (new BralaVoResponse(true), result);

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
        /// locationId and the paging request are forwarded together. On failure the paged result is
        /// null rather than an empty page, so callers must not iterate it without checking the
        /// response.
        /// </summary>
        public async Task<(BralaVoResponse response, PagedResponse<InventorySummaryMo> inventorySummaryMos)> PostInventoriesAtLocation(long locationId, PagedRequest request)
        {
            try
            {
                var result = await _bralaVo.PostInventoriesAtLocation(locationId, request);
                return (new BralaVoResponse(true), result);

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
