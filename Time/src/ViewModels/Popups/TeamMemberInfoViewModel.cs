/*
 * Declares a popup view model that adds nothing to its base class.
 */
namespace Time.ViewModels.Popups
{
    public class TeamMemberInfoViewModel : PopupBaseViewModel
    {
    }
}
