/*
 * Button handler that turns its serialized localization tag into a notice. Click dispatches a
 * NoticeText intent, which localizes the tag at click time.
 */
using Domain.Entities;
using UiKit.Loading;
using UiKit.Zenject;
using UnityEngine;
using Zenject;

namespace App.Ui.Notice
{
    public class NoticeController: MonoBehaviour, INeedInjectBeforeUse
    {
        [SerializeField] private R localizationTag;
        [Inject] private NoticePresenter noticePresenter;

        public void Click()
        {
            noticePresenter.Dispatch(new NoticeIntent.NoticeText(localizationTag));
        }
    }
}
