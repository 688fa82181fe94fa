/*
 * Paging contract: SetInitialRequest takes the starting request, and ItemAppearing returns a
 * request of the same type for an item index.
 */
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Services.Pagination
{
    public interface IPagedRequestService<TPagedRequest>
        where TPagedRequest : PagedRequest
    {
        TPagedRequest SetInitialRequest(TPagedRequest request);
        int PageSize { get; set; }

        TPagedRequest ItemAppearing(int appearingItemIndex);
    }
}
