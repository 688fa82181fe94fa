// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Enums.MoveAnimationOptions), which no feed here serves.
namespace Rg.Plugins.Popup.Enums
{
    /// <summary>
    /// The side a popup's content comes in from or leaves to, as the XAML names them.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Center,
        Bottom
    }
}
