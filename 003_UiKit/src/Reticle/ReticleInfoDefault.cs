using UnityEngine;

namespace UiKit.Reticle
{
    /// <summary>
    /// The reticle on scene geometry: no mouse cursor, growing with distance so it keeps its
    /// size on screen.
    /// </summary>
    public class ReticleInfoDefault : IReticleInfo
    {
        public static readonly IReticleInfo ReticleDefault = new ReticleInfoDefault(false, 0.02f);

        private readonly float scalePerUnit;

        protected ReticleInfoDefault(bool showMouse, float scalePerUnit)
        {
            ShowMouse = showMouse;
            this.scalePerUnit = scalePerUnit;
        }

        public bool ShowMouse { get; }

        /// <summary>
        /// A zero scale per unit keeps the reticle at scale 1.
        /// </summary>
        public float Scale(float distance) => scalePerUnit > 0 ? scalePerUnit * distance : 1f;

        public Color Color => new Color(1f, 1f, 1f, 1f);

        public Gradient Gradient => null;
    }

    /// <summary>
    /// The reticle on a world-space canvas.
    /// </summary>
    public class ReticleInfoDefaultUI : ReticleInfoDefault
    {
        public new static readonly IReticleInfo ReticleDefault = new ReticleInfoDefaultUI();

        private ReticleInfoDefaultUI() : base(false, 0.01f)
        {
        }
    }

    /// <summary>
    /// Over screen-space UI the mouse cursor is shown instead of the reticle.
    /// </summary>
    public class ReticleInfoDefaultScreenspaceUI : ReticleInfoDefault
    {
        public new static readonly IReticleInfo ReticleDefault = new ReticleInfoDefaultScreenspaceUI();

        private ReticleInfoDefaultScreenspaceUI() : base(true, 0f)
        {
        }
    }
}
