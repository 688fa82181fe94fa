/*
 * Tracks scrolling to request the next page of a list. SetInitialRequest resets the loaded window
 * and sets page 1. ItemAppearing then returns that same stored request, advanced one page, once
 * the shown index nears the end of the window, and returns null otherwise.
 */
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Services.Pagination
{
    public class PagedRequestService<TPagedRequest> : IPagedRequestService<TPagedRequest>
        where TPagedRequest : PagedRequest
    {
        private int currentMaxIndex;

        public int PageSize { get; set; } = 20;

        private TPagedRequest previousRequest;

        public PagedRequestService()
        {
            currentMaxIndex = this.PageSize;
        }

        public TPagedRequest SetInitialRequest(TPagedRequest request)
        {
            this.currentMaxIndex = this.PageSize;

            request.PageSize = this.PageSize;
            request.PageNumber = 1;

            this.previousRequest = request;
            return request;
        }

        public TPagedRequest ItemAppearing(int appearingItemIndex)
        {

            // With PageSize 20, index 15 (20 - 20/4) is the first index that triggers page 2, and
            // the window then grows to 40.
            if (appearingItemIndex < currentMaxIndex - this.PageSize / 4)
            {
                return null;
            }

            this.currentMaxIndex += this.PageSize;

            this.previousRequest.PageNumber += 1;
            this.previousRequest.PageSize = this.PageSize;
            return this.previousRequest;
        }
    }
}
