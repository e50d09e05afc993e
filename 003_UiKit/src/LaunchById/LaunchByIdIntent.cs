using UiKit.Base;

namespace UiKit.LaunchById
{
    public abstract class LaunchByIdIntent : IIntent
    {
        /// <summary>
        /// The window opens: the previous text's result is forgotten.
        /// </summary>
        public class Open : LaunchByIdIntent
        {
        }

        public class Launch : LaunchByIdIntent
        {
            public readonly string Text;

            public Launch(string text)
            {
                Text = text;
            }
        }
    }
}
