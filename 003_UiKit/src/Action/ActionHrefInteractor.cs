/*
 * Opens the absolute URL of each executed href action through Application.OpenURL; every other
 * action type is filtered out before Execute.
 */
using Core.TourModules.ActionModule;
using Domain.UseCases.ActionCases;
using UiKit.Base;
using UniRx;
using UnityEngine;

namespace UiKit.Action {
    public class ActionHrefInteractor : IActionHrefInteractor {
        public ActionHrefInteractor(ExecuteActionUseCase executeActionUseCase) {
            executeActionUseCase.ExecuteAsObservable().Where(action => action.action is ActionHref).Select(action => action.action as ActionHref).Subscribe(Execute);
        }

        private void Execute(ActionHref action) {
            Application.OpenURL(action.url.AbsoluteUri);
        }
    }
}
