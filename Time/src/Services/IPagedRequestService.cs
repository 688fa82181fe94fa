using DorvoRix.BralaVo.Contracts;

namespace Time.Services
{
    /// <summary>
	/// Interface for handling paged requests.
	/// </summary>
    public interface IPagedRequestService<TPagedRequest> where TPagedRequest : PagedRequest
    {
        /// <summary>
		/// Set the initial paged request.
		/// </summary>
		/// <returns>The set paged request.</returns>
		/// <param name="request">Request.</param>
        TPagedRequest SetInitialRequest(TPagedRequest request);
        /// <summary>
		/// Gets or sets the size of the page being requested.
		/// </summary>
		/// <value>The size of the page.</value>
        int PageSize { get; set; }

        /// <summary>
		/// Method for updating when a new item using index is appearing.
		/// </summary>
		/// <returns>The new paged request.</returns>
		/// <param name="appearingItemIndex">Appearing item index.</param>
        TPagedRequest ItemAppearing(int appearingItemIndex);

        /// <summary>
		/// Resets the max page index so that future requests will start from the origin.
		/// </summary>
        void ResetMaxIndex();

        /// <summary>
		/// Goes on paging with a request set earlier, from the page it reached.
		/// </summary>
		/// <param name="request">The request a list was paged with.</param>
        void ResumeRequest(TPagedRequest request);
    }
}
