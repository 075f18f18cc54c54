// Stand-in for the Android permissions plugin and the device behind it: the permissions the device
// has granted, and a permission dialog answered by a user who allows (Allow) or refuses.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    internal readonly Action<string> granted, denied;

    public AndroidPermissionCallback(Action<string> granted, Action<string> denied)
    {
        this.granted = granted;
        this.denied = denied;
    }
}

public static class AndroidPermissionsManager
{
    public static bool Allow = true;
    static readonly HashSet<string> grantedPermissions = new HashSet<string>();

    public static bool IsPermissionGranted(string permission) => grantedPermissions.Contains(permission);

    public static void RequestPermission(string[] permissions, AndroidPermissionCallback callback)
    {
        foreach (string permission in permissions)
        {
            if (Allow)
            {
                grantedPermissions.Add(permission);
                callback.granted(permission);
            }
            else
                callback.denied(permission);
        }
    }
}
