/*
 * Presenters keep their state in a ReactiveProperty and take intents through Dispatch; views show,
 * hide and close.
 */
using UniRx;

namespace UiKit.Base
{
	public interface IState { }

	public interface IIntent { }

	public interface IInteractor { }

	public interface IPresenter<TState, TIntent>
	{
		ReactiveProperty<TState> State { get; }

		void Dispatch(TIntent intent);
	}

	public interface IView
	{
		void Show();

		void Hide();

		void ClickClose();
	}
}
