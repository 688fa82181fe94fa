/*
 * Empty implementation of IPagedRequestService for any request type.
 */
namespace Eco.Services.Pagination
{
    public class PagedRequestService<TPagedRequest> : IPagedRequestService<TPagedRequest>
    {
    }
}
