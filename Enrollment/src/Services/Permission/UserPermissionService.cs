/*
 * Holds the current user's permission list and exposes one boolean property per permission for
 * data binding. Initialize replaces the list and then raises PropertyChanged for each public
 * property, so bound views re-read every flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Services.Permission
{
    public class UserPermissionService : IUserPermissionService, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until Initialize runs, and HasPermission reports false while it is null.
        /// </summary>
        List<PermissionType> permissions;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Initialize(List<PermissionType> permissions)
        {
            this.permissions = permissions;

            // Reflection finds property getters by their "get_" prefix, and stripping the four
            // characters leaves the property name that PropertyChanged expects.
            foreach (var prop in typeof(UserPermissionService).GetMethods())
            {
                if (prop.Name.StartsWith("get_"))
                {
                    prop.Name.Substring(4);
                    this.OnPropertyChanged(prop.Name.Substring(4));
                }
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a subscriber leaving between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public bool HasPermission(PermissionType permissionType)
        {
            return permissions != null && permissions.Contains(permissionType);
        }

        /// <summary>
        /// The flags are computed on each read and not cached, so they only change for bound views
        /// when Initialize raises the notification.
        /// </summary>
        public bool Link => HasPermission(PermissionType.APP_ASSET_LINK);
        public bool Unlink => HasPermission(PermissionType.APP_ASSET_UNLINK);
        public bool AssetCreate => HasPermission(PermissionType.APP_ASSET_ASSET_CREATE);
        public bool AssetEdit => HasPermission(PermissionType.APP_ASSET_ASSET_EDIT);
        public bool TagCreate => HasPermission(PermissionType.APP_ASSET_TAG_CREATE);
        public bool TagDelete => HasPermission(PermissionType.APP_ASSET_TAG_DELETE);
        public bool ConsumableView => HasPermission(PermissionType.CONSUMABLE_VIEW);
    }
}
