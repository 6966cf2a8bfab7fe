/*
 * Lets C# check and request Android runtime permissions through a Java Permission class in the
 * app's own package, and raises static C# events for permission results. IsPermitted and
 * RequestPremission build the "android.permission." name from the enum and call the Java class's
 * static methods by name. The request itself returns nothing. The private _On* handlers each take
 * a permission string and raise the matching event, and Awake names the object so it can be found
 * by that name.
 */
using UnityEngine;

/// <summary>
/// The permissions that NativeActivity asks for, each named exactly like Android's constant.
/// </summary>
public enum AndroidPermission
{
    READ_EXTERNAL_STORAGE,
    WRITE_EXTERNAL_STORAGE
}

public class NativeActivity : MonoBehaviour
{
    public static NativeActivity Instance;

    public delegate void Permission(string permission);

    /// <summary>
    /// Static, so subscribers need no reference to the instance. Each handler receives the full
    /// permission string, e.g. "android.permission.READ_EXTERNAL_STORAGE".
    /// </summary>
    public static event Permission OnPermissionGranted;
    public static event Permission OnPermissionDenied;
    public static event Permission OnPermissionDeniedForever;

    private const string UNITY_PACKAGE_NAME = "com.ralvetro.unitynative";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Only the instance that takes Instance is renamed; a later duplicate keeps its own
            // name.
            gameObject.name = "NativeActivity";
        }
    }

    public static bool IsPermitted(AndroidPermission permission)
    {
        using AndroidJavaClass permissionClass = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
        // The using declaration disposes the Java class wrapper when the method exits, after
        // CallStatic has returned its bool.
        return permissionClass.CallStatic<bool>("hasPermission", GetPermissionString(permission));
    }

    public static void RequestPremission(AndroidPermission permission)
    {
        using AndroidJavaClass permissionClass = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
        // Nothing is returned here, so callers learn the outcome only from the events.
        permissionClass.CallStatic("requestPermission", GetPermissionString(permission));
    }

    private static string GetPermissionString(AndroidPermission permission)
    {
        // Enum ToString gives the member name, so READ_EXTERNAL_STORAGE becomes
        // "android.permission.READ_EXTERNAL_STORAGE"; renaming an enum member changes the string
        // that is sent.
        return "android.permission." + permission.ToString();
    }

    private void _OnPermissionGranted(string permission)
    {
        // Checked first because invoking an event with no subscribers would throw a
        // NullReferenceException.
        if (OnPermissionGranted != null)
            OnPermissionGranted(permission);
    }

    private void _OnPermissionDenied(string permission)
    {
        if (OnPermissionDenied != null)
            OnPermissionDenied(permission);
    }

    private void _OnPermissionDeniedForever(string permission)
    {
        if (OnPermissionDeniedForever != null)
            OnPermissionDeniedForever(permission);
    }
}
