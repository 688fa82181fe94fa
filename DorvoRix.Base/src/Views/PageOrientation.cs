/*
 * Lists the two page orientations, horizontal and vertical.
 */
namespace DorvoRix.Views.Base
{
    public enum PageOrientation
    {
        Horizontal,
        Vertical
    }
}
