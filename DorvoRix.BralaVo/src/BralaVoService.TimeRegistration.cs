/*
 * Wraps each time-registration call on _bralaVo so that it hands back a tuple of a BralaVoResponse
 * status and the call's result. Every method follows one pattern: it awaits the call inside try
 * and pairs a success status with the result, or on failure pairs an error status with null. For
 * Refit.ApiException failures the exception goes into the status, and its status code and reason
 * phrase are logged. Any other exception is logged in full, and only its message reaches the
 * caller. The methods share only the _bralaVo client and the optional _logger fields.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using DorvoRix.BralaVo.Contracts;

namespace DorvoRix.BralaVo;

internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
{
    /// <summary>
    /// Returns the paged day items for the requested overview. The tuple's second element is null
    /// whenever the first reports failure, so callers must check Response before reading
    /// resultResponse.
    /// </summary>
    public async Task<(BralaVoResponse Response, PagedResponse<PersonDayItemMo> resultResponse)> PostTimeRegistrationOverview(OverviewRequest overviewRequest)
    {
        try
        {
            // The await sits inside the try so that a fault raised by the returned task is caught
            // here. Returning the task unawaited would let the exception escape to the caller
            // instead.
            PagedResponse<PersonDayItemMo> post = await _bralaVo.PostTimeRegistrationOverview(overviewRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            // The null-conditional calls skip logging when no logger is set. For a 404 the first
            // entry reads NotFound, the enum name of the status code, and the second entry holds
            // the server's reason phrase.
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            // The failure status is built from the ApiException itself. HTTP error details
            // therefore reach the caller through BralaVoResponse, not only through the log.
            return (
                new BralaVoResponse(
                    exception),
                null);
        }
        catch (Exception e)
        {
            // This general catch must stay below the Refit.ApiException one, because C# rejects a
            // specific catch placed after a general one. The log receives the whole exception,
            // including its stack trace.
            _logger?.LogError($"applicationVersions exception; {e}");

            // Only the message text reaches the caller here; the exception object itself is not
            // kept in the status.
            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// Fetches the detail for one day, with the same success and failure handling as the overview
    /// call.
    /// </summary>
    public async Task<(BralaVoResponse Response, DayDetailResponse resultResponse)> PostTimeRegistrationDayDetail(DayDetailRequest dayDetailRequest)
    {
        try
        {
            DayDetailResponse post = await _bralaVo.PostTimeRegistrationDayDetail(dayDetailRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (
                new BralaVoResponse(
                    exception),
                null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// Week and month detail both yield a DetailDataResponse, so callers get one result type for
    /// either period.
    /// </summary>
    public async Task<(BralaVoResponse Response, DetailDataResponse resultResponse)> PostTimeRegistrationWeekDetail(WeekDetailRequest weekDetailRequest)
    {
        try
        {
            DetailDataResponse post = await _bralaVo.PostTimeRegistrationWeekDetail(weekDetailRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (
                new BralaVoResponse(
                    exception),
                null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// Mirrors the week call for a month request; only the request type and the client method
    /// differ.
    /// </summary>
    public async Task<(BralaVoResponse Response, DetailDataResponse resultResponse)> PostTimeRegistrationMonthDetail(MonthDetailRequest monthDetailRequest)
    {
        try
        {
            DetailDataResponse post = await _bralaVo.PostTimeRegistrationMonthDetail(monthDetailRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (
                new BralaVoResponse(
                    exception),
                null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }

    /// <summary>
    /// Adds mobility hours and returns the client's MobilityResponse. The failure paths match the
    /// other methods, with the ApiException status built on one line.
    /// </summary>
    public async Task<(BralaVoResponse Response, MobilityResponse resultResponse)> PostTimeRegistrationAddMobilityHours(AddMobilityRequest addMobilityRequest)
    {
        try
        {
            MobilityResponse post = await _bralaVo.PostTimeRegistrationAddMobilityHours(addMobilityRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (new BralaVoResponse(exception), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    } //PostTimeRegistrationAddMobilityHours(

    /// <summary>
    /// Removes a mobility entry and returns a MobilityResponse, the same result type as adding
    /// hours, so both outcomes can be handled alike.
    /// </summary>
    public async Task<(BralaVoResponse Response, MobilityResponse resultResponse)> PostTimeRegistrationDeleteMobilityEnrty(RemoveMobilityRequest removeMobilityRequest)
    {
        try
        {
            MobilityResponse post = await _bralaVo.PostTimeRegistrationDeleteMobilityEnrty(removeMobilityRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (new BralaVoResponse(exception), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    } //PostTimeRegistrationDeleteMobilityEnrty(

    /// <summary>
    /// Sets pause time; on success resultResponse holds the client's SetPauseResponse as returned.
    /// </summary>
    public async Task<(BralaVoResponse Response, SetPauseResponse resultResponse)> PostTimeRegistrationSetPauseTime(SetPauseTimeRequest setPauseTimeRequest)
    {
        try
        {
            SetPauseResponse post = await _bralaVo.PostTimeRegistrationSetPauseTime(setPauseTimeRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (new BralaVoResponse(exception), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    } //PostTimeRegistrationSetPauseTime(

    public async Task<(BralaVoResponse Response, PagedResponse<ProjectMo> resultResponse)> PostTimeRegistrationProjects(ProjectSearchRequest projectSearchRequest)
    {
        try
        {
            // The paged project list is passed back exactly as the client returns it, with no
            // filtering or paging applied in this method.
            PagedResponse<ProjectMo> post = await _bralaVo.PostTimeRegistrationProjects(projectSearchRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (
                new BralaVoResponse(
                    exception),
                null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }

    } //PostTimeRegistrationProjects(

    /// <summary>
    /// Deleting one entry, deleting a batch and setting work hours all return SetWorkHoursResponse,
    /// so a caller can treat the three outcomes the same way.
    /// </summary>
    public async Task<(BralaVoResponse Response, SetWorkHoursResponse resultResponse)> PostTimeRegistrationDeleteWorkHours(DeleteWorkHoursRequest deleteWorkHoursRequest)
    {
        try
        {
            SetWorkHoursResponse post = await _bralaVo.PostTimeRegistrationDeleteWorkHours(deleteWorkHoursRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (new BralaVoResponse(exception), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    } //PostTimeRegistrationDeleteWorkHours(

    /// <summary>
    /// The whole batch goes to the client in one call. Any failure therefore yields a single error
    /// status and a null result rather than separate results per item.
    /// </summary>
    public async Task<(BralaVoResponse Response, SetWorkHoursResponse resultResponse)> PostTimeRegistrationDeleteWorkHoursBatch(BatchDeleteWorkHoursRequest batchDeleteWorkHoursRequest)
    {
        try
        {
            SetWorkHoursResponse post = await _bralaVo.PostTimeRegistrationDeleteWorkHoursBatch(batchDeleteWorkHoursRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (new BralaVoResponse(exception), null);
        }
        catch (Exception e)
        {
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    } //PostTimeRegistrationDeleteWorkHoursBatch(

    /// <summary>
    /// Sets work hours. The request is passed straight through with no checks, so a null request
    /// reaches the client as is.
    /// </summary>
    public async Task<(BralaVoResponse Response, SetWorkHoursResponse resultResponse)> PostTimeRegistrationSetWorkHours(SetWorkHoursRequest setWorkhoursRequest)
    {
        try
        {
            SetWorkHoursResponse post = await _bralaVo.PostTimeRegistrationSetWorkHours(setWorkhoursRequest);

            return (new BralaVoResponse(true), post);
        }
        catch (Refit.ApiException exception)
        {
            _logger?.LogError(exception.StatusCode.ToString());
            _logger?.LogError(exception.ReasonPhrase);

            return (new BralaVoResponse(exception), null);
        }
        catch (Exception e)
        {
            // Any failure lands in one of the two catches, so the caller gets a tuple back rather
            // than an exception from this method.
            _logger?.LogError($"applicationVersions exception; {e}");

            return (new BralaVoResponse(false, null, e.Message), null);
        }
    }
}
