/*
 * Turns sideways touchpad input into a steady spectator rotation while a tour plays, if the
 * configuration enables azimuth. Pushing past the click threshold starts turning, speeding up over
 * one second; the offset goes to the dollhouse module inside the dollhouse and to the regular
 * module otherwise.
 */
using Domain.Entities;
using UiKit.Base;
using UiKit.Utils;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace UiKit.TourInput
{
    public class TourInputAzimuth : TourInputBase
    {
        [SerializeField]
        private InputActionReference actionRotationTour;
        private bool shouldCalculateAzimuth;

        protected override void TourLaunchStatusPlaying(TourLaunchStatus.Playing playing)
        {
            base.TourLaunchStatusPlaying(playing);
            // Read once per Playing status, so a configuration change applies from the next tour
            // start.
            shouldCalculateAzimuth = Configuration.Value<bool>(Cfg.UseAzimuth);
        }

        void Update()
        {
            if (tourObject is null)
            {
                return;
            }

            UpdateAzimuth();
        }

        private int clockwiseRotation;
        private float clockwiseRotationTime;

        private void UpdateAzimuth()
        {
            if (!shouldCalculateAzimuth)
            {
                return;
            }

            var x = ReadInputAction.ReadVector2Value(actionRotationTour).x;
            // Hysteresis: a direction is chosen only from rest and kept until |x| drops below the
            // threshold, so a jump from -0.8 to 0.8 in one frame keeps -1.
            if (clockwiseRotation == 0)
            {
                if (x < -TouchpadClickThreshold)
                {
                    clockwiseRotation = -1;
                }
                else if (x > TouchpadClickThreshold)
                {
                    clockwiseRotation = 1;
                }
            }
            else
            {
                if (Mathf.Abs(x) < TouchpadClickThreshold)
                {
                    clockwiseRotation = 0;
                }
            }

            if (clockwiseRotation != 0)
            {
                clockwiseRotationTime = Mathf.Clamp01(clockwiseRotationTime + Time.deltaTime);
            }
            else
            {
                if (clockwiseRotationTime > 0)
                {
                    // Decays three times faster than it grows; the offset is zero meanwhile, but a
                    // new press inside that window resumes from what remains.
                    clockwiseRotationTime -= Time.deltaTime * 3;
                }
            }

            // Example: held right for 0.5 s gives time 0.5, Lerp 0.75 and offset (-7.5, 0); after
            // one second it reaches (-15, 0).
            var offset = -10f * Mathf.Lerp(0f, 1.5f, clockwiseRotationTime) * clockwiseRotation * Vector2.right;
            if (dollModule is not null && dollModule.IsInDollhouse)
            {
                dollModule.RotateSpectator.OnNext(offset);
            }
            else
            {
                regularModule.RotateSpectator.OnNext(offset);
            }
        }
    }
}
