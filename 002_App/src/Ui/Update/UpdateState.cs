/*
 * Update check result for the view. The default and failed-check constructors both leave
 * UpdateAvailable false, so a failed check renders like no update; only an UpdateInfo makes an
 * update available.
 */
using Domain.Entities;
using UiKit.Base;

namespace App.Ui.Update
{
    public class UpdateState: IState
    {
        public readonly bool UpdateAvailable;
        public readonly bool IsCritical;
        public readonly string Message;
        public readonly string UpdUrl;

        public UpdateState()
        {
            UpdateAvailable = false;
        }
        public UpdateState(CheckUpdateProblem problem)
        {
            UpdateAvailable = false;
        }


        public UpdateState(UpdateInfo info, string lang)
        {
            UpdateAvailable = true;
            IsCritical = info.IsCritical;
            // The message is picked for lang via GetForLocaleOrDefault; an update with no message
            // gets an empty string rather than null.
            if (info.Message.HasValue)
                Message = info.Message.Value.GetForLocaleOrDefault(lang);
            else
                Message = string.Empty;
            
            UpdUrl = info.DownloadLink;
        }
    }
}
