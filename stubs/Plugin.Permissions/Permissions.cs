// Stand-in for the Plugin.Permissions package (not served here): the phone's permission answers.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { LocationWhenInUse }

    public enum PermissionStatus { Denied, Granted }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new DevicePermissions();

        // The phone grants location.
        private class DevicePermissions : IPermissions
        {
            /// <summary>
            /// Answers Granted for location without asking the device, unlike Plugin.Permissions,
            /// which reports the phone's actual setting.
            /// </summary>
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
                Task.FromResult(permission == Permission.LocationWhenInUse ? PermissionStatus.Granted : PermissionStatus.Denied);

            /// <summary>
            /// No system prompt is shown.
            /// </summary>
            public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var answers = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                    answers[permission] = await CheckPermissionStatusAsync(permission);
                return answers;
            }
        }
    }
}
