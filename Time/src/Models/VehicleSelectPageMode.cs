/*
 * Two vehicle selection modes, one for the person section and one for the vehicle section.
 */
namespace Time.Models
{
    public enum VehicleSelectPageMode
    {
        PERSON_SECTION_VEHICLE, VEHICLE_SECTION_VEHICLE
    }
}
