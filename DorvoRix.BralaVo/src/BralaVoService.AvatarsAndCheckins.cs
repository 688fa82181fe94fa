/*
 * Turns each call on the _bralaVo client into a value instead of an exception, for avatars,
 * check-ins, check-in sites and configuration. Each method awaits one client call and returns a
 * tuple of a BralaVoResponse and the result. A successful call pairs BralaVoResponse(true) with
 * the client's result. A Refit.ApiException yields a response built from that exception and a null
 * result, and any other exception yields a false response carrying the exception message and a
 * null result. The methods share only _bralaVo and the optional _logger, keep no state between
 * calls and need no call order.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using DorvoRix.BralaVo.Contracts;

namespace DorvoRix.BralaVo
{
    partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {

        #region api-methods

        /// <summary>
        /// Fetches one avatar by id and size, passing both to the client as given. Like every
        /// method here, callers must test the response before reading result, because every failure
        /// path returns null for result.
        /// </summary>
        public async Task<(BralaVoResponse response, AvatarMo result)> GetAvatar(long id, string size)
        {
            // Only exceptions thrown while awaiting the client call are caught. Catching them here
            // is what turns HTTP and transport failures into a false response instead of a thrown
            // exception.
            try
            {
                // The await is inside the try so that exceptions surfacing from the awaited task
                // are caught. Returning the task unawaited would let them escape past both catch
                // blocks.
                var result = await _bralaVo.GetAvatar(id, size);
                // The success flag is set only after the await completes without throwing. The
                // client's result goes into the tuple as the same reference, with no check on its
                // contents.
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                // Status code and reason phrase go out as two separate log entries, and the
                // response body is not logged here; whatever detail it holds is left to the
                // BralaVoResponse built from the exception.
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                // The Refit.ApiException catch must stay above the general Exception catch. C#
                // rejects a specific catch placed after a more general one, and the order is also
                // what routes HTTP error statuses to this branch.
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                // Interpolating the exception calls its ToString, so the log gets the type,
                // message and stack trace. Only the short Message goes back to the caller.
                _logger?.LogError($"applicationVersions exception; {exception}");
                // Cancellation also lands here, since OperationCanceledException derives from
                // Exception. A timed-out HttpClient request, for example, comes back as a false
                // response rather than a thrown exception.
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Deletes the avatar for the given id. The client returns a UriMo on success, and it is
        /// passed back unchanged.
        /// </summary>
        public async Task<(BralaVoResponse response, UriMo result)> DeleteAvatar(long id)
        {
            try
            {
                var result = await _bralaVo.DeleteAvatar(id);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                // StatusCode is an HttpStatusCode, so ToString logs the enum name, not the number.
                // A 404 is written as "NotFound" and is followed by a separate entry for the
                // reason phrase.
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Sends one batch request for entity avatars and returns the client's batch response. If
        /// the batch call fails, nothing about the individual entities is returned, only the error
        /// response.
        /// </summary>
        public async Task<(BralaVoResponse response, EntityAvatarBatchResponse result)> PostEntityAvatarsBatch(EntityAvatarBatchRequest request)
        {
            try
            {
                // The whole request object goes to the client in one call. There is no splitting
                // or retry here, so one failed HTTP call fails the entire batch.
                var result = await _bralaVo.PostEntityAvatarsBatch(request);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Returns avatar image data as a raw byte array taken straight from the client. The bytes
        /// are not decoded or checked here.
        /// </summary>
        public async Task<(BralaVoResponse response, byte[] result)> GetIxdalinAvatar(string bareTool) 
        {
            try
            {
                var result = await _bralaVo.GetIxdalinAvatar(bareTool);
                // On success the tuple carries the client's byte array as is.
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Posts a check-in request and returns the client's CheckinResponse. Failures follow the
        /// same three-way handling as every other method in the class.
        /// </summary>
        public async Task<(BralaVoResponse response, CheckinResponse result)> PostCheckin(CheckinRequest checkinRequest)
        {
            try
            {
                // The request is forwarded without any check here. An unusable request still
                // produces a tuple, as long as the client call throws.
                var result = await _bralaVo.PostCheckin(checkinRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Posts a check-in state request and wraps the resulting CheckinStateResponse.
        /// </summary>
        public async Task<(BralaVoResponse response, CheckinStateResponse result)> PostCheckinState(CheckinStateRequest checkinStateRequest)
        {
            try
            {
                var result = await _bralaVo.PostCheckinState(checkinStateRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Posts a site scan request and returns the matching CheckinSite from the client.
        /// </summary>
        public async Task<(BralaVoResponse response, CheckinSite result)> PostCheckinScan(CheckinSiteScanRequest siteScanRequest)
        {
            try
            {
                var result = await _bralaVo.PostCheckinScan(siteScanRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Searches check-in sites. The result is one paged response of CheckinSite items, as
        /// returned by the client, with no paging handled here.
        /// </summary>
        public async Task<(BralaVoResponse response, InvalidKeysPagedResponse<CheckinSite> result)> PostCheckinSites(CheckinSiteSearchRequest siteSearchRequest)
        {
            try
            {
                var result = await _bralaVo.PostCheckinSites(siteSearchRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Sends a site validation request. The client's validation outcome is carried inside
        /// result, so a true response only means the call itself succeeded.
        /// </summary>
        public async Task<(BralaVoResponse response, CheckinSiteValidationResponse result)> PostCheckinSitesValidate(CheckinSiteValidationRequest siteValidationRequest)
        {
            try
            {
                var result = await _bralaVo.PostCheckinSitesValidate(siteValidationRequest);
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Reads the asset management configuration. Like the next two getters, it takes no
        /// arguments and simply wraps the single client call.
        /// </summary>
        public async Task<(BralaVoResponse response, AssetManagementConfigMo result)> GetConfig()
        {
            try
            {
                var result = await _bralaVo.GetConfig();
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Reads the damage configuration from the client.
        /// </summary>
        public async Task<(BralaVoResponse response, DamageConfigMo result)> GetDamageConfig()
        {
            try
            {
                var result = await _bralaVo.GetDamageConfig();
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Reads the inventory configuration. Like the other methods, the result is null whenever
        /// the response reports failure.
        /// </summary>
        public async Task<(BralaVoResponse response, InventoryConfigMo result)> GetInventoryConfig()
        {
            try
            {
                var result = await _bralaVo.GetInventoryConfig();
                return (new BralaVoResponse(true), result);
            }
            catch (Refit.ApiException refitApiException)
            {
                _logger?.LogError(refitApiException.StatusCode.ToString());
                _logger?.LogError(refitApiException.ReasonPhrase);
                return (new BralaVoResponse(refitApiException), null);
            }
            catch (Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                // The message string may be empty, but the false flag still marks the failure.
                // Callers should branch on the flag, not on the message.
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }


        #endregion api-methods

    }
}
