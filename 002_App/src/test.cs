/*
 * A MonoBehaviour for testing XR from the Inspector context menu: it logs the phases of one input
 * action, reports the first XR input device, and drives the XR loader by hand. StartXR initializes
 * the loader, ContXR and PauseXR start and stop its subsystems, and StopXR deinitializes it, so
 * the subsystem calls need an initialized loader first.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.XR;
using UnityEngine.XR.Management;

public class test : MonoBehaviour
{
    [SerializeField] InputActionReference action;

    void Start()
    {
        // These callbacks fire only while the action is enabled, which this class does not do
        // itself.
        action.action.started += obj =>
        {
            Debug.Log("!!!! started");
        };
        action.action.performed += obj =>
        {
            Debug.Log("!!!! performed");
        };
        action.action.canceled += obj =>
        {
            Debug.Log("!!!! canceled");
        };
    }
    [ContextMenu("HasHead")]
    public void HasHead()
    {
        var devices = new System.Collections.Generic.List<UnityEngine.XR.InputDevice>();
        InputDevices.GetDevices(devices);

        if (devices != null && devices.Count > 0)
        {
            Debug.Log("devices: " + devices.Count);
            // Only the first device that GetDevices returns is described.
            var headset = devices[0];
            Debug.Log(string.Format("{0} -- {1} -- {2} -- {3}", headset.isValid, headset.name, headset.manufacturer, headset.characteristics));
        }
        else
            Debug.Log("NO devices");

        Debug.Log("XRSettings.isDeviceActive: " + XRSettings.isDeviceActive);
        Debug.Log("XRSettings.enabled: " + XRSettings.enabled);
    }

    [ContextMenu("StartXR")]
    public async UniTask StartXR()
    {
        try
        {
            await XRGeneralSettings.Instance.Manager.InitializeLoader();

            // InitializeLoader can finish without throwing yet leave no active loader, so failure
            // is checked here as well as in the catch.
            if (XRGeneralSettings.Instance.Manager.activeLoader == null)
            {
                Debug.Log("Initializing XR Failed. Check Editor or Player log for details.");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    [ContextMenu("ContXR")]
    public void ContXR()
    {
        XRGeneralSettings.Instance.Manager.StartSubsystems();
    }

    [ContextMenu("PauseXR")]
    public void PauseXR()
    {
        XRGeneralSettings.Instance.Manager.StopSubsystems();
    }

    [ContextMenu("StopXR")]
    public void StopXR()
    {
        XRGeneralSettings.Instance.Manager.DeinitializeLoader();
    }
}

public static class UniRxExtensions
{
    public static System.IObservable<T> AsObservable<T>(this System.Progress<T> progress)
    {
        // Each subscriber's handler is wrapped in an EventHandler that drops the sender.
        // Subscribing attaches it to ProgressChanged, and disposing detaches it.
        return Observable.FromEvent<System.EventHandler<T>, T>(action => (sender, i) => action(i),
            handler => progress.ProgressChanged += handler, handler => progress.ProgressChanged -= handler);
    }
}
