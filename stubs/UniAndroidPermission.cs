// Stand-in for the UniAndroidPermission plug-in (a device is not rebuilt): a request grants the permission
// and calls onAllow.
using System;
using System.Collections.Generic;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE, CALL_PHONE }

public static class UniAndroidPermission
{
    internal static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

    public static void RequestPermission(AndroidPermission permission, Action onAllow, Action onDeny, Action onDenyAndNeverAskAgain)
    {
        granted.Add(permission);
        onAllow();
    }
}
