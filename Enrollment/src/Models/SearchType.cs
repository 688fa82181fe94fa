/*
 * Search type, either ASSET (zero) or TYPE (one).
 */
namespace Enrollment.Models
{
    public enum SearchType
    {
        ASSET = 0,
        TYPE = 1
    }
}
