using System.Collections.Generic;
using Core.Utils.TourMetaDataDeserializing;
using UiKit.Base;

namespace UiKit.Shadow
{
    /// <summary>
    /// Immutable: the tour's finish options, the one chosen last, and the value chosen for each
    /// key so far (the invoice's choices).
    /// </summary>
    public class ShadowState : IState
    {
        public readonly List<JsonTourMetaData.Shadow> Shadows;
        public readonly string Current;
        public readonly Dictionary<string, string> Choices;

        public ShadowState(List<JsonTourMetaData.Shadow> shadows, string current, Dictionary<string, string> choices)
        {
            Shadows = shadows;
            Current = current;
            Choices = choices;
        }
    }
}
