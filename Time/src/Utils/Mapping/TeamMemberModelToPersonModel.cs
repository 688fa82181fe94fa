/*
 * Turns a stored team member record back into a person model. The status columns are regrouped
 * into a new StatusModel, the avatar bytes are wrapped in an image source, and driver eligibility
 * is derived.
 */
using System.IO;
using Time.Database.Tables;
using Time.Models;
using Xamarin.Forms;

namespace Time.Utils.Mapping
{
    public class TeamMemberModelToPersonModel : IMapper<TeamMemberModel, PersonModel>
    {
        public PersonModel Map(TeamMemberModel from, PersonModel to = null)
        {
            if (to == null)
                to = new PersonModel();
            to.DatabaseId = from.Id;
            to.PersonId = from.PersonId;
            to.Start = from.Start;
            to.Stop = from.Stop;
            to.Name = from.Name;
            to.NeverDriver = from.NeverDriver;
            to.Status = new StatusModel
            {
                Color = from.StatusColor,
                StatusId = from.StatusId,
                StatusDescription = from.StatusDescription,
                StatusStartTime = from.StatusStartTime
            };
            // Each call to the stream factory opens a new stream over the same array. Without
            // bytes, the existing Avatar stays.
            if (from.AvatarByteArr != null)
                to.Avatar = ImageSource.FromStream(() => new MemoryStream(from.AvatarByteArr));
            to.AvatarByte = from.AvatarByteArr;
            // Reads the NeverDriver value assigned above, so it must stay after that line.
            to.CanBeDriver = !to.NeverDriver;
       
            return to;
        }
    }
}
