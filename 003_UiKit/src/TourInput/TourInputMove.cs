/*
 * Steps the spectator once per touchpad press while a tour plays. Each of the four directions
 * fires one MoveTowards, using that direction multiplied by the spectator's rotation, when its
 * axis passes the click threshold, and fires again only after the axis returns inside it.
 */
using Domain.Entities;
using UiKit.Base;
using UiKit.Utils;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace UiKit.TourInput
{
    public class TourInputMove : TourInputBase
    {
        [SerializeField]
        private InputActionReference actionMoveTour;

        /// <summary>
        /// Per-direction latches that stay true while that direction is held, so holding produces a
        /// single move.
        /// </summary>
        private bool back = false;
        private bool forward = false;
        private bool right = false;
        private bool left = false;

        void Update()
        {
            if (tourObject is null)
            {
                return;
            }

            Move();
        }

        private void Move()
        {
            if(regularModule is null)
            {
                return;
            }

            var move = ReadInputAction.ReadVector2Value(actionMoveTour);

            // Example: x going -0.7, -0.9, -0.2, -0.8 over four frames sends two left moves, on
            // the first and the fourth frame.
            if (move.x < -TouchpadClickThreshold)
            {
                if (!left)
                {
                    left = true;
                    // Vector3.left is multiplied by the spectator's rotation, so left is relative
                    // to where the spectator faces.
                    tourObject.MoveTowards.OnNext(regularModule.Spectator.Rotation * Vector3.left);
                }
            }
            else
                left = false;

            if (move.x > TouchpadClickThreshold)
            {
                if (!right)
                {
                    right = true;
                    tourObject.MoveTowards.OnNext(regularModule.Spectator.Rotation * Vector3.right);
                }
            }
            else
                right = false;

            if (move.y < -TouchpadClickThreshold)
            {
                if (!back)
                {
                    back = true;
                    tourObject.MoveTowards.OnNext(regularModule.Spectator.Rotation * Vector3.back);
                }
            }
            else
                back = false;

            if (move.y > TouchpadClickThreshold)
            {
                if (!forward)
                {
                    forward = true;
                    tourObject.MoveTowards.OnNext(regularModule.Spectator.Rotation * Vector3.forward);
                }
            }
            else
                forward = false;
        }
    }
}
