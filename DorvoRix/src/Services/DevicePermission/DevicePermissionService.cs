/*
 * Checks device permissions and asks the user for any that are not yet granted. RequestPermissions
 * runs the given permissions one after another through CheckAndRequest and maps each to its final
 * status. CheckPermissionGranted reduces one permission to whether it ended up granted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace DorvoRix.Services.DevicePermission
{
    /// <summary>
    /// Checks device permissions and asks the user for those not granted yet.
    /// </summary>
    public class DevicePermissionService : IDevicePermissionService
    {
        public async Task<Dictionary<BasePermission, PermissionStatus>> RequestPermissions(params BasePermission[] permissionsToCheck)
        {
            var result = new Dictionary<BasePermission, PermissionStatus>();

            foreach (BasePermission permission in permissionsToCheck)
            {
                // Nulls and permissions already in the result are skipped, so passing camera,
                // null, camera yields one entry and at most one prompt.
                if (permission == null || result.ContainsKey(permission))
                {
                    continue;
                }

                // Awaited inside the loop, so each prompt finishes before the next one opens.
                result[permission] = await CheckAndRequest(permission);
            }

            return result;
        }

        public async Task<bool> CheckPermissionGranted(BasePermission permission)
        {
            return await CheckAndRequest(permission) == PermissionStatus.Granted;
        }

        public Task<bool> CheckPermissionGranted<TPermission>() where TPermission : BasePermission, new()
        {
            return CheckPermissionGranted(new TPermission());
        }

        /// <summary>
        /// The user is asked only when the permission is not granted already.
        /// </summary>
        private static async Task<PermissionStatus> CheckAndRequest(BasePermission permission)
        {
            PermissionStatus status = await permission.CheckStatusAsync();
            if (status == PermissionStatus.Granted)
            {
                return status;
            }

            // Whatever the request returns is passed back as is, including a denial.
            return await permission.RequestAsync();
        }
    }
}
