/*
 * Immutable notice state holding the text to show; the empty state has a null text, which
 * NoticeView renders as hidden.
 */
using UiKit.Base;

namespace App.Ui.Notice
{
    public class NoticeState: IState
    {
        private NoticeState(string text)
        {
            Text = text;
        }
        public static NoticeState CreateEmptyState() => new NoticeState(null);
        public readonly string Text;
        public static NoticeState ChangeText(string text)
        {
            return new NoticeState(text);
        }
    }
}
