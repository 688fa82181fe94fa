/*
 * Wraps each remote call on the _bralaVo client so that failures come back as a result instead of
 * being thrown. Every method follows the same path: await the client call, and on success pair a
 * successful BralaVoResponse with whatever the client returned. A Refit.ApiException is logged and
 * turned into a BralaVoResponse built from that exception. Any other exception is logged and
 * reduced to a failed response carrying only its message. Callers therefore check the
 * BralaVoResponse first, because the content is null whenever a call failed.
 */
using System;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;
using Microsoft.Extensions.Logging;

namespace DorvoRix.BralaVo;

internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
{
    public async Task<(BralaVoResponse BralaVoResponse, TaskDetails? Content)> GetTaskDetails(long taskId)
    {
        try
        {
            // The await sits inside the try, so a faulted request task lands in the catch blocks
            // below rather than escaping to the caller.
            var result = await _bralaVo.GetTaskDetails(taskId);
            // The client result is passed through as-is, so a success response can still carry
            // null content if the client returned null.
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            // The status code and reason phrase go out as two separate log entries, and the
            // null-conditional skips logging entirely when no logger was supplied.
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            // The response is built from the exception object itself, so whatever BralaVoResponse
            // extracts from it is kept, while the content slot is null.
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            // Only the message text survives here; the full exception is kept only in the log
            // entry above.
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }
    /// <summary>
    /// The paging request is forwarded unchanged, and the page of overview items comes back as the
    /// content on success.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, PagedResponse<TasksOverviewItem>? Content)> PostTasksOverview(PagedRequest request)
    {
        try
        {
            var result = await _bralaVo.PostTasksOverview(request);
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }
    /// <summary>
    /// Takes no input and returns the client's status summary, or null with a failed response.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, TaskStatusSummary? Content)> GetTasksSummary()
    {
        try
        {
            var result = await _bralaVo.GetTasksSummary();
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }
    /// <summary>
    /// Search criteria pass straight through, and the same paged wrapper used by the tasks overview
    /// is returned for entity types.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, PagedResponse<SingleEntityTypeMo>? Content)> PostSearchTypes(CommonSearchRequest request)
    {
        try
        {
            var result = await _bralaVo.PostSearchTypes(request);
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// The Id is null on every failure path, so a caller can read a non-null Id as the created
    /// SKU's identifier only after checking the response's success.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, long? Id)> PostSkuCreate(StockKeepingUnitCreateRequest stockKeepingUnitCreateRequest)
    {
        try
        {
            var result = await _bralaVo.PostSkuCreate(stockKeepingUnitCreateRequest);
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// Same wrap as the other reads, keyed by the SKU id.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, StockKeepingUnitMo? Content)> GetSkuById(long id)
    {
        try
        {
            var result = await _bralaVo.GetSkuById(id);
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// The id and update body are forwarded together, and the UriMo returned by the client becomes
    /// the content on success.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, UriMo? Content)> PutSkuById(long id, StockKeepingUnitUpdateRequest stockKeepingUnitUpdateRequest)
    {
        try
        {
            var result = await _bralaVo.PutSkuById(id, stockKeepingUnitUpdateRequest);
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// The client call returns nothing to keep, so only the BralaVoResponse is returned, and the
    /// error handling matches the other methods.
    /// </summary>
    public async Task<BralaVoResponse> DeleteSkuById(long id)
    {
        try
        {
            await _bralaVo.DeleteSkuById(id);
            return new BralaVoResponse(true);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return new BralaVoResponse(e);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return new BralaVoResponse(false, null, e.Message);
        }
    }

    /// <summary>
    /// The string from the client is returned untouched, without any parsing or validation here.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, string? InstructionsHtml)> GetBatteryInstructions()
    {
        try
        {
            var result = await _bralaVo.GetBatteryInstructions();
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// Like the delete call, this yields only a BralaVoResponse, so success or failure is the whole
    /// outcome.
    /// </summary>
    public async Task<BralaVoResponse> PostBatteryLink(BatteryLinkRequest batteryLinkRequest)
    {
        try
        {
            await _bralaVo.PostBatteryLink(batteryLinkRequest);
            return new BralaVoResponse(true);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return new BralaVoResponse(e);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return new BralaVoResponse(false, null, e.Message);
        }
    }

    /// <summary>
    /// Takes no argument, and the battery type information is null whenever the call failed.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, BatteryInfoResponse? BatteryInfoResponse)> GetBatteryTypes()
    {
        try
        {
            var result = await _bralaVo.GetBatteryTypes();
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// The tag request is forwarded and the client's TagInfoResponse is returned, or null together
    /// with the failure details.
    /// </summary>
    public async Task<(BralaVoResponse BralaVoResponse, TagInfoResponse? TagInfoResponse)> PostTagInfo(TagInfoRequest tagInfoRequest)
    {
        try
        {
            var result = await _bralaVo.PostTagInfo(tagInfoRequest);
            return (new BralaVoResponse(true), result);
        }
        catch (Refit.ApiException e)
        {
            _logger?.LogError(e.StatusCode.ToString());
            _logger?.LogError(e.ReasonPhrase!);
            return (new BralaVoResponse(e), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }
}
