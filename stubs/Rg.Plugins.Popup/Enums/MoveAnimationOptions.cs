// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Enums.MoveAnimationOptions), which no feed here serves.
namespace Rg.Plugins.Popup.Enums
{
    /// <summary>
    /// The side a popup's content comes in from or leaves to; Center means it does not move.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
