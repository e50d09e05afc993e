/*
 * Tracks whether output goes to a TV screen or an XR headset, and whether a headset is present, as
 * subjects that replay their latest value. Switching to VR starts the XR loader and subsystems and
 * publishes VrMode only if that start succeeds. Switching to TV stops XR first. Headset detection
 * briefly starts XR, waits, reads XRSettings.isDeviceActive, then shuts XR down again.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UiKit.VR;
using UniRx;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Management;

namespace App.Gateways
{
    public class DisplayModeRepository : IDisplayModeRepository, IHasHeadset
    {
        /// <summary>
        /// Starts in TvMode, and a new subscriber receives the current mode immediately.
        /// </summary>
        private readonly BehaviorSubject<DisplayMode> displayMode = new BehaviorSubject<DisplayMode>(DisplayMode.TvMode);
        private readonly BehaviorSubject<bool> hasHeadset = new BehaviorSubject<bool>(false);
        
        public IObservable<DisplayMode> DisplayModeAsObservable()
        {
            return displayMode;
        }
        
        public DisplayMode Get()
        {
            return displayMode.Value;
        }

        public IObservable<bool> HasHeadsetAsObservable()
        {
            return hasHeadset;
        }

        public bool HasHeadset()
        {
            return hasHeadset.Value;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it; a VR start that fails emits
        /// nothing, so the observable is the only signal of the outcome.
        /// </summary>
        public async void Set(DisplayMode mode)
        {
            if (Get() == mode)
                return;

            if (mode == DisplayMode.TvMode)
            {
                StopXR();
                displayMode.OnNext(DisplayMode.TvMode);
            }
            else if (mode == DisplayMode.VrMode)
            {
                if (await StartXR())
                    displayMode.OnNext(DisplayMode.VrMode);
            }
        }

        public async void UpdateHasHeadset()
        {
            // Being in VR mode means XR already started successfully, so the probe is skipped and
            // true is reported.
            if (Get() == DisplayMode.VrMode)
            {
                hasHeadset.OnNext(true);
                return;
            }

            if (!await StartXR())
            {
                hasHeadset.OnNext(false);
                return;
            }

            // Gives the device a second to come up before its active state is sampled.
            await UniTask.Delay(1000);
            var status = XRSettings.isDeviceActive;

            StopXR();
            
            hasHeadset.OnNext(status);
        }

        private async UniTask<bool> StartXR()
        {
            try
            {
                await XRGeneralSettings.Instance.Manager.InitializeLoader();
                
                // A null active loader means no XR provider initialized, so any partial state is
                // torn down and false is returned.
                if (XRGeneralSettings.Instance.Manager.activeLoader == null)
                {
                    StopXR();
                    return false;
                }
            
                await UniTask.Delay(1000);
                    
                XRGeneralSettings.Instance.Manager.StartSubsystems();
                return true;
            }
            catch (Exception e)
            {
                StopXR();
                return false;
            }
        }

        private void StopXR()
        {
            XRGeneralSettings.Instance.Manager.StopSubsystems();
            XRGeneralSettings.Instance.Manager.DeinitializeLoader();
        }
    }
}
