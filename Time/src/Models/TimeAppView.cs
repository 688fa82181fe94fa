/*
 * Three app views: personal, vehicle and time clock.
 */
namespace Time.Models
{
    public enum TimeAppView
    {
        PERSONAL,
        VEHICLE,
        TIMECLOCK
    }
}
