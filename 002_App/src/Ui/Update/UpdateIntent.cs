using UiKit.Base;

namespace App.Ui.Update
{
    public abstract class UpdateIntent : IIntent
    {
        public class CheckForUpdate : UpdateIntent
        {
        }

        /// <summary>
        /// Opens the update's download link.
        /// </summary>
        public class Update : UpdateIntent
        {
            public readonly string Url;

            public Update(string url)
            {
                Url = url;
            }
        }

        /// <summary>
        /// Hides the update until the next check.
        /// </summary>
        public class Skip : UpdateIntent
        {
        }
    }
}
