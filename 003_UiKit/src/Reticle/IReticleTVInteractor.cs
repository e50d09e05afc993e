/*
 * Reticle contracts for TV mode. The interactor takes a position paired with reticle info, a type
 * change or a disable request, and offers a matching stream for each. IReticleInfo supplies mouse
 * visibility, a color, a gradient and a scale that depends on distance.
 */
using System;
using UiKit.Base;
using UniRx;
using UnityEngine;

namespace UiKit.Reticle
{
    /// <summary>
    /// Reticle looks that ChangeType selects and TypeAsObservable emits.
    /// </summary>
    public enum ReticleType
    {
        regular,
        cross,
        WaitingForContent
    }

    public interface IReticleTVInteractor : IInteractor
    {
        void ChangePosition(ReticleTVState.IPosition position, IReticleInfo reticleInfo);
        void ChangeType(ReticleType type);

        void Disable();

        IObservable<(ReticleTVState.IPosition, IReticleInfo)> PositionAsObservable();
        IObservable<ReticleType> TypeAsObservable();

        IObservable<Unit> DisableAsObservable();
    }

    public interface IReticleChangeClick
    {
        void Click();
    }

    public interface IReticleInfo
    {
        bool ShowMouse { get; }

        /// <summary>
        /// Returns the reticle scale for a given distance.
        /// </summary>
        float Scale(float distance);

        Color Color { get; }

        Gradient Gradient { get; }
    }
}
