/*
 * Base view for an action video: Play shows the player's texture in a RawImage, and ToWindowScreen
 * sizes that image to fit within maxVideoSize while keeping the aspect ratio.
 */
using System;
using UiKit.VR;
using UnityEngine;
using UnityEngine.Video;

namespace UiKit.Action.Video {
    public class ActionVideoBase : MonoBehaviour {
        [SerializeField] private bool playTvMode;
        [SerializeField] private bool playVrMode;
        [SerializeField] protected VideoPlayer videoPlayer;
        [SerializeField] protected UnityEngine.UI.RawImage image;
        [SerializeField] protected Vector2Int maxVideoSize = new Vector2Int(1366, 768);

        public bool CanPlay(DisplayMode displayMode) {
            return true;
        }
        
        public virtual void Play() {
            
            image.texture = videoPlayer.texture;
        }
        
        public virtual void Stop() {
            
        }

        public virtual void ToWindowScreen() {
            // Not forced to stretch, so a video smaller than the limit on both sides keeps its own
            // size.
            var size = ScaleResolution(videoPlayer.texture.width, videoPlayer.texture.height, maxVideoSize.x, maxVideoSize.y, false);
            var rect = image.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        }
        
        /// <summary>
        /// Uses integer arithmetic, so results truncate. For 1920x1080 with limit 1366x768,
        /// 1366*1080/1920 is 768, which is not below 768, so height is pinned and width becomes
        /// 768*1920/1080 = 1365, giving 1365x768. An 800x600 video fits and is returned unchanged
        /// unless forceToStretch is set.
        /// </summary>
        protected Vector2Int ScaleResolution(int width, int height, int maxWidth, int maxHeight, bool forceToStretch) {
            if (!forceToStretch && width < maxWidth && height < maxHeight) {
                return new Vector2Int(width, height);
            }
            if (maxWidth * height / width < maxHeight) {
                return new Vector2Int(maxWidth, maxWidth * height / width);
            }
            return new Vector2Int(maxHeight * width / height, maxHeight);
        }
    }
}
