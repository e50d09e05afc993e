/*
 * Data for binding one estate badge: the creator that pools its view, the title and preview to
 * show, and the estate it stands for.
 */
using Domain.Entities;
using UnityEngine;

namespace UiKit.BadgesComponents
{
    public class EstateBadgeBindPayload : IBindPayload
    {
        public BadgesCreator Creator { get; private set; }
        public readonly Estate Model;
        public string Title { get; private set; }
        public Sprite Preview { get; private set; }

        public EstateBadgeBindPayload(BadgesCreator creator, string title, Sprite preview, Estate model)
        {
            Creator = creator;
            Title = title;
            Preview = preview;
            Model = model;
        }
    }
}
