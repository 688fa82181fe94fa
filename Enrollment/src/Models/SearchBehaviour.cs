/*
 * Search behaviour with three values, where ShowDetail is zero.
 */
namespace Enrollment.Models
{
    public enum SearchBehaviour
    {
        ShowDetail = 0,
        TryLink = 1,
        MessagingCenter = 2,
    }
}
