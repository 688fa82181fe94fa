/*
 * Page flow mode with UNKNOWN as the zero default, then ADD and EDIT.
 */
namespace Enrollment.Models
{
    public enum PageFlow
    {
        UNKNOWN = 0,
        ADD = 1,
        EDIT = 2
    }
}
