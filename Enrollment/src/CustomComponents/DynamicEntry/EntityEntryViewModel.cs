/*
 * Lets the user pick an entity through a search page and holds the chosen one for binding. The
 * search command navigates to the search view model, handing it the input type, the group
 * restriction and this class's selection callback; the callback then updates Entity and the clear
 * flag.
 */
using System;
using System.Threading.Tasks;
using Enrollment.Models;
using Enrollment.ViewModels.Shared;
using MvvmHelpers;
using DorvoRix.Enums;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;

namespace Enrollment.CustomComponents.DynamicEntry
{
    public class EntityEntryViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        private EntitySummaryMo entity;
        private bool myShowClear;

        public EntityEntryViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public EntitySummaryMo Entity
        {
            get { return entity; }
            set { SetProperty(ref entity, value); }
        }
        public bool MyShowClear
        {
            get { return myShowClear; }
            set { SetProperty(ref myShowClear, value); }
        }
        /// <summary>
        /// Read only when the search opens, so it must be set before the command runs.
        /// </summary>
        public long? GroupRestriction { get; set; }
        public System.Windows.Input.ICommand ShowSearchCommand
        {
            // A new Command instance is created on every read of this property.
            get { return new Command<InputTypeEnum>(async (type) => { await ShowSearch(type); }); }
        }
        private async Task ShowSearch(InputTypeEnum type)
        {
            await navigationService.NavigateToAsync<SearchEntityViewModel>(true, new EntitySearchModel()
            {
                InputType = type,
                ItemSelected = ItemSelected,
                GroupRestriction = GroupRestriction
            });
        }

        /// <summary>
        /// A null selection keeps the previous Entity but still sets MyShowClear to false.
        /// </summary>
        private void ItemSelected(EntitySummaryMo entitySummaryMo)
        {
            if (entitySummaryMo != null)
            {
                Entity = entitySummaryMo;
            }
            
            MyShowClear = entitySummaryMo!=null;
        }
    }
}
