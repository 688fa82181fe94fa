// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Interfaces.Animations.IPopupAnimation), which no feed here serves.
namespace Rg.Plugins.Popup.Interfaces.Animations
{
    /// <summary>
    /// What a popup's Animation holds; nothing is drawn here, so it has nothing to do.
    /// </summary>
    public interface IPopupAnimation
    {
    }
}
