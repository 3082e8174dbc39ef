// Stand-in for the TheNextFlow.UnityPlugins Android plug-ins (runtime permissions and native
// alert dialogs). The device is simulated: a permission request is answered with
// NativeActivity.DeviceAnswer (granted by default) and a dialog with MobileNativePopups.AcceptButton
// (accept by default); both are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class AndroidPermission
    {
        public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    }

    /// <summary>What the simulated user answers to the system's permission dialog.</summary>
    public enum PermissionAnswer
    {
        Granted,
        DeniedOnce,
        DeniedForever
    }

    public static class NativeActivity
    {
        /// <summary>Test switch: the answer to the next permission requests.</summary>
        public static PermissionAnswer DeviceAnswer = PermissionAnswer.Granted;

        /// <summary>The permissions the device holds (a test may clear it).</summary>
        public static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        public static event Action<string> OnPermissionGranted;
        public static event Action<string> OnPermissionDeniedOnce;
        public static event Action<string> OnPermissionDeniedForever;

        public static bool IsPermitted(string permission)
        {
            return GrantedPermissions.Contains(permission);
        }

        /// <summary>Asks for the permission; the answer comes back through the events.</summary>
        public static void RequestPremission(string permission)
        {
            UnityEngine.Debug.Log("Permission request " + permission + ": " + DeviceAnswer);
            Action<string> answer;
            switch (DeviceAnswer)
            {
                case PermissionAnswer.Granted:
                    GrantedPermissions.Add(permission);
                    answer = OnPermissionGranted;
                    break;
                case PermissionAnswer.DeniedOnce:
                    answer = OnPermissionDeniedOnce;
                    break;
                default:
                    answer = OnPermissionDeniedForever;
                    break;
            }
            if (answer != null)
                answer(permission);
        }
    }

    public static class MobileNativePopups
    {
        /// <summary>Test switch: true answers dialogs with the accept button, false with cancel.</summary>
        public static bool AcceptButton = true;

        public static void OpenAlertDialog(string title, string message, string accept, string cancel,
            Action onAccept, Action onCancel)
        {
            UnityEngine.Debug.Log("Dialog \"" + title + "\": " + message + " [" + accept + "] [" + cancel + "] -> "
                + (AcceptButton ? accept : cancel));
            Action answer = AcceptButton ? onAccept : onCancel;
            if (answer != null)
                answer();
        }
    }
}
