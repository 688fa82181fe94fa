/*
 * Wraps each call on the _bralaVo client so that failures in fetching or posting units, assets,
 * statuses, attachments and avatars reach callers as return values rather than thrown exceptions.
 * Every method awaits exactly one _bralaVo call and returns a BralaVoResponse, paired with the
 * call's payload when the endpoint yields one. A Refit.ApiException becomes a BralaVoResponse
 * built from the exception, and any other exception becomes a failed response holding only its
 * message; where a payload slot exists, it is null in both cases. The methods share only the
 * _bralaVo client and the optional _logger, keep no state between calls and can be called in any
 * order.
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
        /// <summary>
        /// Callers must check the BralaVoResponse before using the UnitMo: on either failure path
        /// the second item is null, and on success it is whatever _bralaVo.GetUnitById returned for
        /// id.
        /// </summary>
        public async Task<(BralaVoResponse, UnitMo)> GetUnitById(long id)
        {
            try
            {
                // Awaiting inside the try means exceptions raised while the asynchronous request
                // runs are caught below, not only those thrown when it starts.
                var response = await _bralaVo.GetUnitById(id);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
            {
                // Refit raises ApiException for responses with a non-success status. Status code
                // and reason phrase are logged as two separate entries, and the exception itself
                // is handed to BralaVoResponse so the caller gets the service's failure details.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception e)
            {
                // Every exception other than ApiException lands here, and the catch order is
                // required because C# rejects a catch of Exception placed before the more specific
                // ApiException. Interpolating e logs e.ToString(), which includes the type,
                // message and stack trace, while the prefix text is the same in every method of
                // this file.
                _logger?.LogError($"applicationVersions exception; {e}");
                // Only e.Message reaches the caller, so the full exception text survives only in
                // the log, and only when _logger is not null.
                return (new BralaVoResponse(false, null, e.Message), null);
            }
        }

        /// <summary>
        /// Unlike the other methods, this one returns no payload, so the BralaVoResponse alone
        /// tells the caller whether the save for unitId succeeded.
        /// </summary>
        public async Task<BralaVoResponse> PostAssetSave(long unitId, AssetSaveRequest AssetSaveRequest)
        {
            try
            {
                // Nothing from the call is kept; reaching the next line only means no exception
                // was thrown.
                await _bralaVo.PostAssetSave(unitId, AssetSaveRequest);

                return new BralaVoResponse(true);
            }
            catch (Refit.ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // Logging uses the same two entries as GetUnitById; with a null _logger the
                // null-conditional calls skip logging, but the response is still built and
                // returned.
                return new BralaVoResponse(ex);
            }
            catch (Exception e)
            {
                _logger?.LogError($"applicationVersions exception; {e}");
                return new BralaVoResponse(false, null, e.Message);
            }
        }

        /// <summary>
        /// Follows the GetUnitById pattern exactly, returning the UnitLinkInfo for id on success
        /// and null on either failure path.
        /// </summary>
        public async Task<(BralaVoResponse, UnitLinkInfo)> GetUnitLinkInfo(long id)
        {
            try
            {
                var response = await _bralaVo.GetUnitLinkInfo(id);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// pagedRequest is passed through unchanged, so paging comes entirely from the caller, and
        /// a failure yields null rather than an empty page.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostAssociatedUnits(long id,
            PagedRequest pagedRequest)
        {
            try
            {
                var response = await _bralaVo.PostAssociatedUnits(id, pagedRequest);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// Takes no input, and the list is returned as received; a failed call gives null instead
        /// of an empty list, so callers should check the BralaVoResponse before iterating.
        /// </summary>
        public async Task<(BralaVoResponse, List<StatusResponse>)> GetAssetStatuses()
        {
            try
            {
                var response = await _bralaVo.GetAssetStatuses();

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// The batch request is forwarded as given with no checks here, and the UriMo from the
        /// endpoint is returned on success.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> PostStatusBatch(
            AssetStatusBatchRequest assetStatusBatchRequest)
        {
            try
            {
                var response = await _bralaVo.PostStatusBatch(assetStatusBatchRequest);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// Sends a query object and receives a PagedResponse of AssetStatusResponse, with the same
        /// null-on-failure result as PostAssociatedUnits.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<AssetStatusResponse>)> PostStatus(
            AssetsStatusesRequest assetsStatusesRequest)
        {
            try
            {
                var response = await _bralaVo.PostStatus(assetsStatusesRequest);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// Sets a status in a single call, returning the endpoint's UriMo on success and null
        /// alongside the failure details otherwise.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> PostSetStatus(
            AssetSetStatusRequest assetSetStatusRequest)
        {
            try
            {
                var response = await _bralaVo.PostSetStatus(assetSetStatusRequest);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// The attachment and its content travel together in attachmentWithContentMo as one
        /// request, and nothing here checks their size or content.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> PostAttachment(
            AttachmentWithContentMo attachmentWithContentMo)
        {
            try
            {
                var response = await _bralaVo.PostAttachment(attachmentWithContentMo);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// guid is forwarded as a plain string without parsing, so a malformed value is rejected,
        /// if at all, by the remote call and then surfaces through one of the two catch blocks.
        /// </summary>
        public async Task<(BralaVoResponse, AttachmentWithContentMo)> GetAttachment(string guid)
        {
            try
            {
                var response = await _bralaVo.GetAttachment(guid);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// A delete also returns a UriMo on success, and a failed delete gives null with the
        /// failure described in the BralaVoResponse.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> DeleteAttachment(string guid)
        {
            try
            {
                var response = await _bralaVo.DeleteAttachment(guid);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
        /// Posts the avatar in one call and returns either a success flag with the endpoint's UriMo
        /// or a null UriMo with the failure details.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> PostAvatar(AvatarMo avatarMo)
        {
            try
            {
                var response = await _bralaVo.PostAvatar(avatarMo);

                return (new BralaVoResponse(true), response);
            }
            catch (Refit.ApiException ex)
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
    }
}
