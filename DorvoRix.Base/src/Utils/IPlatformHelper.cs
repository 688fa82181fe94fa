/*
 * Declares one asynchronous platform call that checks and requests Bluetooth permissions and
 * returns a Xamarin.Essentials permission status.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DorvoRix.Utils
{
    public interface IPlatformHelper
    {
        Task<PermissionStatus> CheckAndRequestBluetoothPermissions();
    }
}
