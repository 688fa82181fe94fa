/*
 * Tests DevicePermissionService with permissions whose current status and request answer are set
 * in code. A permission is requested only when it is not already granted. The same permission
 * passed twice gives one entry in the result. A request that is answered Denied makes the check
 * return false.
 */
using System.Threading.Tasks;
using DorvoRix.Services.DevicePermission;
using Xamarin.Essentials;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class DevicePermissionServiceTests
    {
        /// <summary>
        /// CheckStatusAsync reports Status. RequestAsync counts the request and makes Answer the
        /// new Status, so later checks see the answer.
        /// </summary>
        private class AskedPermission : Permissions.BasePermission
        {
            public PermissionStatus Status = PermissionStatus.Denied;
            public PermissionStatus Answer = PermissionStatus.Granted;
            public int Requests;

            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(Status);

            public override Task<PermissionStatus> RequestAsync()
            {
                Requests++;
                Status = Answer;
                return Task.FromResult(Answer);
            }
        }

        /// <summary>
        /// Answers any request with Denied, so a check through it can never become granted.
        /// </summary>
        private class RefusedPermission : AskedPermission
        {
            public RefusedPermission()
            {
                Answer = PermissionStatus.Denied;
            }
        }

        [Fact]
        public async Task AsksOnlyForWhatIsNotGrantedAndReportsTheAnswer()
        {
            var service = new DevicePermissionService();
            var camera = new AskedPermission();
            var location = new AskedPermission { Status = PermissionStatus.Granted };

            Assert.True(await service.CheckPermissionGranted(camera));
            // The camera started out Denied, so the check requested it once and Granted was
            // returned.
            Assert.Equal(1, camera.Requests);

            // The camera, passed twice, is already granted from the check above. The result
            // therefore has two keys, and neither permission is requested again.
            var statuses = await service.RequestPermissions(camera, location, camera);
            Assert.Equal(2, statuses.Count);
            Assert.Equal(PermissionStatus.Granted, statuses[camera]);
            Assert.Equal(1, camera.Requests);
            Assert.Equal(0, location.Requests);

            // The generic overload is given only the type, with no instance passed in.
            Assert.False(await service.CheckPermissionGranted<RefusedPermission>());
        }
    }
}
