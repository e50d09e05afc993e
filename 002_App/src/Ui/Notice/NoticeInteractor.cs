/*
 * Single source of notice texts. Texts pushed through ChangeText and a localized fixed notice go
 * out on one subject. The fixed notice is emitted whenever an ActionHref action executes while the
 * latest display mode is VrMode.
 */
using System;
using Core.TourModules.ActionModule;
using Domain.Entities;
using Domain.UseCases.ActionCases;
using UniRx;
using UiKit.Base;
using UiKit.VR;

namespace App.Ui.Notice
{
    public class NoticeInteractor: INoticeInteractor
    {
        private readonly Subject<string> subject = new Subject<string>();
        private readonly R tag = R.NoticeRu;
        public NoticeInteractor(IDisplayModeRepository displayModeRepository, ExecuteActionUseCase executeActionUseCase)
        {
            // WithLatestFrom emits nothing for actions executed before the display mode has
            // produced its first value.
            executeActionUseCase.ExecuteAsObservable()
                .WithLatestFrom(displayModeRepository.DisplayModeAsObservable(), (action, mode) => (action.Item1 is ActionHref && mode == DisplayMode.VrMode))
                .Where(value => value == true)
                .Subscribe(value =>
                {
                    subject.OnNext(Localization.Localized(tag));
                });
        }
        public void ChangeText(string text)
        {
            subject.OnNext(text);
        }
        public IObservable<string> TextAsObservable() => subject;
    }
}
