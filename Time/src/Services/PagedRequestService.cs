/*
 * Decides when a scrolling list should fetch its next page, and builds that request by reusing the
 * last one. currentMaxIndex is the number of items expected so far. SetInitialRequest or
 * ResumeRequest must run before ItemAppearing, because ItemAppearing changes previousRequest in
 * place.
 */
using DorvoRix.BralaVo.Contracts;
namespace Time.Services
{
    public class PagedRequestService<TPagedRequest> : IPagedRequestService<TPagedRequest> where TPagedRequest : PagedRequest
    {
        private int currentMaxIndex;
        private TPagedRequest previousRequest;

        /// <summary>
        /// A new PageSize reaches currentMaxIndex only at the next SetInitialRequest, ResumeRequest
        /// or ResetMaxIndex.
        /// </summary>
        public int PageSize { get; set; } = 20;

        public PagedRequestService()
        {
            currentMaxIndex = PageSize;
        }

        public TPagedRequest ItemAppearing(int appearingItemIndex)
        {
            // With PageSize 20 and currentMaxIndex 20 the threshold is 15. Index 14 returns null;
            // index 15 raises currentMaxIndex to 40 and PageNumber from 1 to 2, and the next
            // threshold is 35.
            if (appearingItemIndex < currentMaxIndex - (PageSize / 4))
            {
                return null;
            }

            currentMaxIndex += PageSize;

            previousRequest.PageNumber = previousRequest.PageNumber + 1;
            previousRequest.PageSize = PageSize;
            return previousRequest;
        }

        public TPagedRequest SetInitialRequest(TPagedRequest request)
        {
            currentMaxIndex = PageSize;
            request.PageSize = PageSize;
            request.PageNumber = 1;
            previousRequest = request;

            return request;
        }

        public void ResetMaxIndex()
        {
            currentMaxIndex = PageSize;
        }

        public void ResumeRequest(TPagedRequest request)
        {
            currentMaxIndex = PageSize;
            previousRequest = request;
        }
    }
}
