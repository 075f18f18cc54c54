/*
 * Lazily creates one shared instance that, when started, checks whether external-storage write
 * permission is held and, if not, requests both storage permissions, logging the outcome. On other
 * platforms the check passes and nothing is requested.
 */
using UnityEngine;

/// <summary>
/// Call usage is the following: AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
/// </summary>
public class AndroidPermissionsUsage
{
    private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    /// <summary>
    /// Created on the first read of Instance and returned on every later read.
    /// </summary>
    private static AndroidPermissionsUsage _instance;
    private string[] permissionNames = {WRITE_STORAGE_PERMISSION, READ_STORAGE_PERMISSION};

    private AndroidPermissionsUsage()
    {
    }

    public static AndroidPermissionsUsage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AndroidPermissionsUsage();
            }

            return _instance;
        }
    }

    public void InitiatePermissionsUsage()
    {
        if (!CheckPermissions())
        {
            AskForGrantPermissions();
        }
    }

    private bool CheckPermissions()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return true;
        }

        // Only the write permission decides the result; the read permission is not checked here.
        return AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION);
    }

    private void AskForGrantPermissions()
    {
        // Both names go in one request, and the callbacks only log, so InitiatePermissionsUsage
        // returns without reporting whether access was granted.
        AndroidPermissionsManager.RequestPermission(permissionNames, new AndroidPermissionCallback(
            grantedPermission =>
            {
                Debug.Log("permissions granted");
            },
            deniedPermission =>
            {
                Debug.Log("permissions denied");
            }));
    }
}
