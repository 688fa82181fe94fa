/*
 * Drives a paged search screen for units, persons or fences. Assigning a search model sets the
 * title, clears the query and runs a first search. The search command reruns the search with the
 * current query, and each list item that appears may trigger a fetch of the next page, whose
 * results are appended. Every request goes through one dispatcher that picks the gateway call by
 * the model's input type and converts unit and person pages into the shared summary type.
 * Selecting an item hands it back to the search model and navigates back.
 */
using Enrollment.Models;
using Enrollment.Services.Pagination;
using Enrollment.Utils;
using MvvmHelpers;
using DorvoRix.Enums;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Shared
{
    public class SearchEntityViewModel : BaseViewModel
    {
        private readonly IBralaVoService gatewayService;
        private readonly IPagedRequestService<EntitySearchRequest> pagedRequestService;
        private readonly INavigationService navigationService;
        private readonly Mapper mapper;

        private string query;
        private EntitySearchModel entitySearchModel;

        public string Query
        {
            get => query;
            set => SetProperty(ref query, value);
        }

        public EntitySearchModel EntitySearchModel
        {
            get => entitySearchModel;
            set
            {
                // A null model or one equal to the current model is ignored, so re-assigning the
                // same model does not reset the query or start another search.
                if (value == null || value.Equals(entitySearchModel)) return;
                SetProperty(ref entitySearchModel, value);

                Title = $"{entitySearchModel?.InputType} zoeken";

                // This call is not awaited, so the setter returns before the first results arrive.
                InitSearchResults();
            }
        }

        public ObservableCollection<EntitySummaryMo> SearchResults { get; set; }

        /// <summary>
        /// Each read of this property builds a new Command, so the view uses whichever instance it
        /// read when binding.
        /// </summary>
        public ICommand SearchCommand =>
            new Command(async () => await Search());

        public ICommand ItemSelectedCommand =>
            new Command<EntitySummaryMo>((item) => ItemSelected(item));

        public ICommand ListItemAppearingCommand =>
            new Command<EntitySummaryMo>((item) => ItemAppearing(item));

        public SearchEntityViewModel(IBralaVoService gatewayService, IPagedRequestService<EntitySearchRequest> pagedRequestService,
                                    INavigationService navigationService, Mapper mapper)
        {
            this.gatewayService = gatewayService;
            this.pagedRequestService = pagedRequestService;
            this.navigationService = navigationService;
            this.mapper = mapper;
            SearchResults = new ObservableCollection<EntitySummaryMo>();
        }

        private async void InitSearchResults()
        {
            Query = "";
            await Search();
        }

        private async Task Search()
        {
            // The request comes from the pagination service, which ItemAppearing consults again
            // for later pages of this same query.
            var request = pagedRequestService.SetInitialRequest(new EntitySearchRequest() { Query = query });

            // The list is cleared before the await, so it stays empty while the request runs, and
            // it remains empty if the response reports no success.
            SearchResults.Clear();
            var (response, pagedResponse) = await PostRequest(request);

            if (response.Success)
                pagedResponse.Elements?.ForEach(SearchResults.Add);
        }

        private async Task<(BralaVoResponse Response, PagedResponse<EntitySummaryMo> pagedResponse)> PostRequest(EntitySearchRequest request)
        {
            // EntitySearchModel must be assigned before any search, because it supplies both the
            // group restriction and the input type used below.
            request.GroupId = EntitySearchModel.GroupRestriction;

            PagedResponse<EntitySummaryMo> pagedResponse = null;
            BralaVoResponse response = null;

            switch (EntitySearchModel.InputType)
            {
                case InputTypeEnum.UNIT:
                    PagedResponse<UnitEntitySummaryMo> unitResponse;
                    (response, unitResponse) = await gatewayService.PostUnitsSearch(request);
                    if (unitResponse != null)
                    {
                        // The unit page is copied into a summary page with its paging metadata
                        // unchanged, and each element is then mapped to a summary. If the gateway
                        // returns no page, pagedResponse stays null.
                        pagedResponse = new PagedResponse<EntitySummaryMo>
                        {
                            Elements = new System.Collections.Generic.List<EntitySummaryMo>(),
                            PageNumber = unitResponse.PageNumber,
                            PageSize = unitResponse.PageSize,
                            SearchValue = unitResponse.SearchValue,
                            TotalElements = unitResponse.TotalElements,
                            TotalPages = unitResponse.TotalPages
                        };
                        unitResponse.Elements?.Select(item => mapper.MapThis(item).To<EntitySummaryMo>()).ToList().ForEach(x => pagedResponse.Elements.Add(x));
                    }
                    break;
                case InputTypeEnum.PERSON:
                    PagedResponse<PersonSummaryMo> personResponse;
                    (response, personResponse) = await gatewayService.PostPersonsSearch(request);
                    if (personResponse != null)
                    {
                        // This block works the same way as the unit branch, but for person
                        // summaries.
                        pagedResponse = new PagedResponse<EntitySummaryMo>
                        {
                            Elements = new System.Collections.Generic.List<EntitySummaryMo>(),
                            PageNumber = personResponse.PageNumber,
                            PageSize = personResponse.PageSize,
                            SearchValue = personResponse.SearchValue,
                            TotalElements = personResponse.TotalElements,
                            TotalPages = personResponse.TotalPages
                        };
                        personResponse.Elements?.Select(item => mapper.MapThis(item).To<EntitySummaryMo>()).ToList().ForEach(x => pagedResponse.Elements.Add(x));
                    }
                    break;
                // The fence search already returns summary elements, so no mapping is needed.
                case InputTypeEnum.Fence:
                    (response, pagedResponse) = await gatewayService.PostFencesSearch(request);
                    break;
            }
            return (response, pagedResponse);
        }

        private async void ItemSelected(EntitySummaryMo item)
        {
            // The search model receives the chosen item before navigation returns to the previous
            // page.
            EntitySearchModel.ItemSelected(item);
            await navigationService.GoBack();
        }

        private async void ItemAppearing(EntitySummaryMo item)
        {
            // The position of the appearing item in the current list is passed to the pagination
            // service. A null request means no further page is fetched for this item.
            var request = pagedRequestService.ItemAppearing(SearchResults.IndexOf(item));
            if (request == null) return;

            var (response, pagedResponse) = await PostRequest(request);

            // Elements from the new page are appended after the earlier pages rather than
            // replacing them.
            if (response.Success)
                pagedResponse.Elements?.ForEach(SearchResults.Add);
        }
    }
}
