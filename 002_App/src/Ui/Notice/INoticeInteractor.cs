using System;
using UiKit.Base;

namespace App.Ui.Notice
{
    /// <summary>
    /// The notice's text stream; null or empty text hides the notice.
    /// </summary>
    public interface INoticeInteractor : IInteractor
    {
        void ChangeText(string text);

        IObservable<string> TextAsObservable();
    }
}
