/*
 * Intents for the notice presenter. NoticeText carries the text to show; when built from a tag,
 * that tag is localized at construction rather than when the notice is shown.
 */
using Domain.Entities;
using UiKit.Base;

namespace App.Ui.Notice
{
    public abstract class NoticeIntent : IIntent
    {
        public class NoticeText: NoticeIntent
        {
            public readonly string Text;

            public NoticeText(R text)
            {
                Text = Localization.Localized(text);
            }
            public NoticeText(string text)
            {
                Text = text;
            }
        }
    }
}
