/*
 * Requests several Xamarin.Essentials permissions and returns each one's status. It also checks
 * whether one permission, passed as an instance or as a type, is granted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace DorvoRix.Services.DevicePermission
{
  public interface IDevicePermissionService
  {
    Task<Dictionary<BasePermission, PermissionStatus>> RequestPermissions(params BasePermission[] permissionsToCheck);

    Task<bool> CheckPermissionGranted(BasePermission permission);

    Task<bool> CheckPermissionGranted<TPermission>() where TPermission : BasePermission, new();
  }
}
