/*
 * Reverses DriverModelToPersonModel for storage. It copies person fields onto a driver record and
 * flattens the nested status into separate columns; only the avatar bytes are kept, not the image
 * source.
 */
using Time.Database.Tables;
using Time.Models;
using Xamarin.Forms;

namespace Time.Utils.Mapping
{
    public class PersonModelToDriverModel : IMapper<PersonModel, DriverModel>
    {
        public DriverModel Map(PersonModel from, DriverModel to = null)
        {
            if (to == null)
                to = new DriverModel();
            to.Id = from.DatabaseId;
            // A missing person id is stored as 0.
            to.PersonId = from.PersonId ?? 0;
            to.Start = from.Start;
            to.Stop = from.Stop;
            to.NeverDriver = from.NeverDriver;
            to.Name = from.Name;
            to.IsDriver = from.IsDriver;
            // When Status is null, all four status columns become null.
            to.StatusColor = from.Status?.Color;
            to.StatusId = from.Status?.StatusId;
            to.StatusDescription = from.Status?.StatusDescription;
            to.StatusStartTime = from.Status?.StatusStartTime;
            to.AvatarByteArr = from.AvatarByte;
            return to;
        }
    }
}
