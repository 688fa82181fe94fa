using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Services.Permission
{
    public class UserPermissionService : IUserPermissionService, INotifyPropertyChanged
    {
        List<PermissionType> permissions;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Initialize(List<PermissionType> permissions)
        {
            this.permissions = permissions;

            // Property getters compile to methods named "get_" plus the property name, so this
            // raises a change for every public property, and a new right property is announced
            // without listing it here.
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
            // The local copy keeps a handler removed after the null check from being invoked as
            // null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public bool HasPermission(PermissionType permissionType)
        {
            // Before Initialize runs, or when it gets null, every right reads false.
            return permissions != null && permissions.Contains(permissionType);
        }

        public bool Link => HasPermission(PermissionType.AsaLink);
        public bool Unlink => HasPermission(PermissionType.AsaUnlink);
        public bool AssetCreate => HasPermission(PermissionType.AsaAssetCreate);
        public bool AssetEdit => HasPermission(PermissionType.AsaAssetEdit);
        public bool TagCreate => HasPermission(PermissionType.AsaAssetTagCreate);
        public bool TagDelete => HasPermission(PermissionType.AsaAssetTagDelete);
        public bool ConsumableView => HasPermission(PermissionType.AsaAssetConsumablesView);
    }
}
