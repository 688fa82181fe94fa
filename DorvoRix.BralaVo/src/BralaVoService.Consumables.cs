/*
 * Wraps each call on the _bralaVo client (transfer settings, device configurations, consumables,
 * custom fields, damage history) so that no exception escapes. On success the client's result is
 * paired with BralaVoResponse(true). A Refit ApiException has its status code and reason phrase
 * logged and is passed whole to BralaVoResponse. Any other exception is logged in full and reduced
 * to its message. Every method but PutConsumable returns a tuple whose value is null on failure,
 * so callers must check the response before the value; the methods share only the client and
 * logger and need no call order.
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
        /// Fetches transfer settings. The await sits inside the try, so a faulted task throws here
        /// and is caught rather than reaching the caller.
        /// </summary>
        public async Task<(BralaVoResponse result, TransferConfigMo value)> GetTransferConfig()
        {
            try
            {
                var result = await _bralaVo.GetTransferConfig();
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                // The null-conditional skips logging when no logger is set, but the failure is
                // still returned. StatusCode is an HttpStatusCode enum, so ToString logs its name,
                // for example NotFound for 404.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // The exception is handed to BralaVoResponse so its details reach the caller,
                // while value is null.
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                // This catch must come after the ApiException one: ApiException derives from
                // Exception, and C# rejects a catch already covered by an earlier one.
                // Interpolating ex logs its full ToString text, stack trace included, but only
                // Message goes back to the caller.
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Same pattern, returning the configurations of one device keyed by deviceId.
        /// </summary>
        public async Task<(BralaVoResponse result, SettingsResponse value)> GetDeviceConfigurations(long deviceId)
        {
            try
            {
                var result = await _bralaVo.GetDeviceConfigurations(deviceId);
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
        /// Fetches one configuration of a device. Neither id is checked here, so any rejection
        /// comes from the service as an ApiException.
        /// </summary>
        public async Task<(BralaVoResponse result, SettingsMo value)> GetDeviceConfiguration(long deviceId, long configurationId)
        {
            try
            {
                var result = await _bralaVo.GetDeviceConfiguration(deviceId, configurationId);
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
        /// Posts the device and configuration pair and returns the reply as a raw string. On
        /// failure that string is null, not empty.
        /// </summary>
        public async Task<(BralaVoResponse result, string value)> PostDeviceConfiguration(long deviceId, long configurationId)
        {
            try
            {
                var result = await _bralaVo.PostDeviceConfiguration(deviceId, configurationId);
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
        /// Creates a consumable from the request and returns the creation response. The same
        /// ConsumableUpdateRequest type also feeds PutConsumable.
        /// </summary>
        public async Task<(BralaVoResponse result, ConsumableCreationResponse value)> PostConsumable(ConsumableUpdateRequest request)
        {
            try
            {
                var result = await _bralaVo.PostConsumable(request);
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
        /// Stock changes are posted apart from the consumable itself, and the reply is a UriMo.
        /// </summary>
        public async Task<(BralaVoResponse result, UriMo value)> PostConsumableStock(ConsumableStockUpdateRequest request)
        {
            try
            {
                var result = await _bralaVo.PostConsumableStock(request);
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
        /// Reads one consumable by id. On any exception the caller gets a failed response and a
        /// null value.
        /// </summary>
        public async Task<(BralaVoResponse result, ConsumableMo value)> GetConsumableById(long id)
        {
            try
            {
                var result = await _bralaVo.GetConsumableById(id);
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
        /// Unlike the other methods, this one returns only a BralaVoResponse. Any result of the
        /// awaited call is discarded, so success is known only from BralaVoResponse(true).
        /// </summary>
        public async Task<BralaVoResponse> PutConsumable(long id, ConsumableUpdateRequest request)
        {
            try
            {
                await _bralaVo.PutConsumable(id, request);
                return new BralaVoResponse(true);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return new BralaVoResponse(ex);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return new BralaVoResponse(false, null, ex.Message);
            }
        }

        /// <summary>
        /// The search request is forwarded as it stands. The result is one PagedResponse of
        /// AssetSearchResult items.
        /// </summary>
        public async Task<(BralaVoResponse result, PagedResponse<AssetSearchResult> value)> PostConsumableSearch(AssetSearchRequest assetSearchRequest)
        {
            try
            {
                var result = await _bralaVo.PostConsumableSearch(assetSearchRequest);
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
        /// entityType and noEntityTypeOnly are nullable and passed straight through, so what a null
        /// means is decided by the client, not here.
        /// </summary>
        public async Task<(BralaVoResponse result, List<CustomFieldMo> value)> GetCustomFields(string target, long? entityType, bool? noEntityTypeOnly)
        {
            try
            {
                var result = await _bralaVo.GetCustomFields(target, entityType, noEntityTypeOnly);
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
        /// Adds a value to the custom field with this id and returns a UriMo.
        /// </summary>
        public async Task<(BralaVoResponse result, UriMo value)> PostCustomFieldValue(long id, NewCustomFieldValueMo newValue)
        {
            try
            {
                var result = await _bralaVo.PostCustomFieldValue(id, newValue);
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
        /// Damage history is read by page: pagedRequest selects the page of DamageOverviewMo items
        /// returned for assetId.
        /// </summary>
        public async Task<(BralaVoResponse result, PagedResponse<DamageOverviewMo> value)> PostDamageHistory(long assetId, PagedRequest pagedRequest)
        {
            try
            {
                var result = await _bralaVo.PostDamageHistory(assetId, pagedRequest);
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
