/*
 * Builds a person model from a stored driver record. Plain fields are copied, the flat status
 * columns are grouped into a new StatusModel, and the avatar bytes are wrapped in an image source.
 */
using DorvoRix.BralaVo.Contracts;
using System.IO;
using Time.Database.Tables;
using Time.Models;
using Xamarin.Forms;

namespace Time.Utils.Mapping
{
    public class DriverModelToPersonModel : IMapper<DriverModel, PersonModel>
    {
        public PersonModel Map(DriverModel from, PersonModel to = null)
        {
            if (to == null)
                to = new PersonModel();

            to.DatabaseId = from.Id;
            to.PersonId = from.PersonId;
            to.TimeAdded = from.TimeAdded;
            to.Start = from.Start;
            to.Stop = from.Stop;
            to.NeverDriver = from.NeverDriver;
            // Derived only from NeverDriver here, whereas PersonSummaryMoToPersonModel also weighs
            // the passenger badge.
            to.CanBeDriver = !from.NeverDriver;
            to.Name = from.Name;
            to.IsDriver = from.IsDriver;
            to.Status = new StatusModel
            {
                Color = from.StatusColor,
                StatusId = from.StatusId,
                StatusDescription = from.StatusDescription,
                StatusStartTime = from.StatusStartTime
            };
            // The stream factory opens a fresh MemoryStream over the same array on each call.
            // Without bytes, Avatar keeps its previous value.
            if(from.AvatarByteArr != null)
                to.Avatar = ImageSource.FromStream(() => new MemoryStream(from.AvatarByteArr));
            to.AvatarByte = from.AvatarByteArr;

            return to;
        }
    }
}
