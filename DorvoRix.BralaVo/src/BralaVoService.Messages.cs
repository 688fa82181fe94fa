/*
 * Wraps each call of the _bralaVo client in a tuple of a BralaVoResponse and the call's payload,
 * so callers branch on that response instead of catching exceptions. Each public method passes its
 * request through unchanged, awaits the client, and pairs the result with a success response. A
 * Refit ApiException has its HTTP status and reason phrase logged and becomes a response built
 * from the exception; any other exception is logged in full and becomes a failed response carrying
 * its message. The methods share only the client and the optional _logger, keep no state of their
 * own and need no call order.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Refit;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;
using System.Collections.Generic;

namespace DorvoRix.BralaVo
{
    partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// Every method here wraps one _bralaVo call the same way: success gives
        /// (BralaVoResponse(true), data). A Refit ApiException gives BralaVoResponse(ex) and a
        /// default value. Any other exception gives BralaVoResponse(false, null, message). No
        /// exception reaches the caller.
        /// </summary>
        public async Task<(BralaVoResponse, List<LiveTrackingFilterMo>)> GetLiveTrackingFilters()
        {
            // The await sits inside the try so a faulted task rethrows here and is caught;
            // returning the task unawaited would let its failure reach the caller.
            try
            {
                var result = await _bralaVo.GetLiveTrackingFilters();
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                // The null-conditional skips logging when no logger is set; the status is written
                // as its HttpStatusCode name, so a 404 logs as NotFound.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // The payload slot is null because a failed call has no list; callers must read
                // the response before touching it.
                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                // This catch has to stay below the ApiException one, since C# rejects a catch for
                // a base type placed before one for a derived type. Interpolating the exception
                // writes its ToString(), so type, message and stack trace reach the log while only
                // Message goes into the response.
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// The bool is false both on failure and when the service itself answers false, so only the
        /// BralaVoResponse tells a refused delete from a failed call.
        /// </summary>
        public async Task<(BralaVoResponse, bool)> PostDeleteMessage(MessageChangeRequest request)
        {
            try
            {
                // The request is forwarded as given with no null check here; whatever the client
                // does with it decides the outcome.
                var result = await _bralaVo.PostDeleteMessage(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // Same failure default as the other bool-returning methods, so a true result
                // always means the call completed.
                return (new BralaVoResponse(ex), false);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), false);
            }
        }

        /// <summary>
        /// On failure the paged result is null, not an empty page, so callers must check it before
        /// reading items or counts.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<EntityMessage>)> PostEntityMessages(EntityMessageRequest request)
        {
            try
            {
                var result = await _bralaVo.PostEntityMessages(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// As with PostDeleteMessage, a false result is ambiguous on its own and must be read
        /// together with the response.
        /// </summary>
        public async Task<(BralaVoResponse, bool)> PostMarkMessageAsRead(MessageChangeRequest request)
        {
            try
            {
                var result = await _bralaVo.PostMarkMessageAsRead(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), false);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), false);
            }
        }

        /// <summary>
        /// Takes the same PagedRequest type as PostEntityTasksOverview, so one paging object can
        /// drive either overview.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<MessagesOverviewItem>)> PostMessagesOverview(PagedRequest request)
        {
            try
            {
                var result = await _bralaVo.PostMessagesOverview(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // Null rather than an empty page lets a caller tell a failed load from a load that
                // found nothing.
                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Takes no argument; on failure the list is null, while an empty list means the call
        /// succeeded with no entries.
        /// </summary>
        public async Task<(BralaVoResponse, List<string>)> GetQuickMessages()
        {
            try
            {
                var result = await _bralaVo.GetQuickMessages();
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// The long? carries the service's returned value; it is null on any failure and may also
        /// be null on success if the service sends none.
        /// </summary>
        public async Task<(BralaVoResponse, long?)> PostSendMessage(SendMessageRequest request)
        {
            try
            {
                var result = await _bralaVo.PostSendMessage(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                // Returning null here keeps one payload shape for both error paths, so callers
                // test a single condition.
                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Search results come back as a paged response; a failure yields null, never a partial
        /// page.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<GeneralSearchResponseItem>)> PostSearchEntities(GeneralSearchRequest request)
        {
            try
            {
                var result = await _bralaVo.PostSearchEntities(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// The single detail object is null on failure, so code reading its fields must first
        /// confirm success.
        /// </summary>
        public async Task<(BralaVoResponse, EntityDetailResponse)> PostEntityByCode(CodeSearchRequest request)
        {
            try
            {
                var result = await _bralaVo.PostEntityByCode(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// A third bool-returning wrapper: false comes from either the service or a caught
        /// exception.
        /// </summary>
        public async Task<(BralaVoResponse, bool)> PostDeleteTask(TaskDeleteRequest request)
        {
            try
            {
                var result = await _bralaVo.PostDeleteTask(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), false);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), false);
            }
        }

        /// <summary>
        /// Shares PagedRequest with PostMessagesOverview; the payload type differs only by item
        /// type.
        /// </summary>
        public async Task<(BralaVoResponse, PagedResponse<EntityTasksOverviewItem>)> PostEntityTasksOverview(PagedRequest request)
        {
            try
            {
                var result = await _bralaVo.PostEntityTasksOverview(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }

        /// <summary>
        /// Mirrors PostSendMessage: the long? is null on failure, and the response is the reliable
        /// success signal.
        /// </summary>
        public async Task<(BralaVoResponse, long?)> PostSendTask(SendTaskRequest request)
        {
            try
            {
                var result = await _bralaVo.PostSendTask(request);
                return (new BralaVoResponse(true), result);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);

                return (new BralaVoResponse(ex), null);
            }
            catch (System.Exception exception)
            {
                _logger?.LogError($"applicationVersions exception; {exception}");
                return (new BralaVoResponse(false, null, exception.Message), null);
            }
        }
    }
}
