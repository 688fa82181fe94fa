/*
 * Flattens a person model into a team member record for storage. Identity, dates and the
 * never-driver flag are copied, the nested status is split into columns, and the avatar is kept as
 * raw bytes.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Database.Tables;
using Time.Models;
using Xamarin.Forms;

namespace Time.Utils.Mapping
{
    public class PersonModelToTeamMemberModel : IMapper<PersonModel, TeamMemberModel>
    {

        public TeamMemberModel Map(PersonModel from, TeamMemberModel to = null)
        {
            if (to == null)
                to = new TeamMemberModel();
            to.Id = from.DatabaseId;
            // A null person id becomes 0, and a null Status leaves every status column null.
            to.PersonId = from.PersonId ?? 0;
            to.Start = from.Start;
            to.Stop = from.Stop;
            to.NeverDriver = from.NeverDriver;
            to.Name = from.Name;
            to.StatusColor = from.Status?.Color;
            to.StatusId = from.Status?.StatusId;
            to.StatusDescription = from.Status?.StatusDescription;
            to.StatusStartTime = from.Status?.StatusStartTime;
            to.AvatarByteArr = from.AvatarByte;

            return to;
        }
    }
}
