/*
 * Base presenter: holds the interactor, exposes state as a reactive property and feeds dispatched
 * intents into a subject that subclasses subscribe to in Bind.
 */
using UniRx;

namespace UiKit.Base
{
	public abstract class Presenter<TState, TIntent, TInteractor> : IPresenter<TState, TIntent>
		where TState : IState
		where TIntent : IIntent
		where TInteractor : IInteractor
	{
		protected TInteractor interactor;

		public ReactiveProperty<TState> State { get; } = new ReactiveProperty<TState>();

		protected Subject<TIntent> intents = new Subject<TIntent>();

		public Presenter(TInteractor interactor)
		{
			this.interactor = interactor;
			// Runs from the base constructor, before any derived constructor body.
			Bind();
		}

		protected abstract void Bind();

		protected virtual void SetState(TState setState)
		{
			if (Equals(State.Value, setState))
			{
				return;
			}

			State.Value = setState;
		}

		public void Dispatch(TIntent intent)
		{
			intents.OnNext(intent);
		}
	}
}
