namespace Eco.Services.Pagination
{
    /// <summary>
    /// Registered by App for paged requests; Eco makes none yet, so it has no members.
    /// </summary>
    public interface IPagedRequestService<TPagedRequest>
    {
    }
}
