/*
 * Declares a permission lookup contract that inherits INotifyPropertyChanged, so listeners can
 * subscribe to property changes on members such as the read-only Link and Unlink flags.
 */
using DorvoRix.BralaVo.Contracts;
using System.Collections.Generic;
using System.ComponentModel;


namespace Enrollment.Services.Permission
{
    public interface IUserPermissionService : INotifyPropertyChanged
    {
        /// <summary>
        /// Supply the permission list before calling HasPermission.
        /// </summary>
        void Initialize(
            List<PermissionType> permissions);
        bool HasPermission(
            PermissionType permissionType);
        bool Link { get; }
        bool Unlink { get; }
    }
}
