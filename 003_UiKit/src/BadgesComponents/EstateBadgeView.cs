/*
 * Estate badge that shows a title and a preview, fills itself only from estate payloads and
 * reports clicks with its id and current title.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UiKit.BadgesComponents
{
    public partial class EstateBadgeView: BadgeView
    {
        [SerializeField]
        private TextMeshProUGUI title;

        [SerializeField]
        private Image preview;
        
        [SerializeField]
        private GameObject shadow;
        
        public string Title
        {
            get => title.text;
            set => title.text = value;
        }

        public Sprite Preview
        {
            get => preview.overrideSprite;
            set { }
        }

        public override void Bind(IBindPayload data)
        {
            // Any other payload type is ignored, leaving the view as it was.
            if (data is EstateBadgeBindPayload payload)
            {
                Bind(payload);
            }
        }

        public override void Unbind()
        {
            Title = string.Empty;
            Preview = null;
        }

        public void Click()
        {
            // Title is read back from the text field, so after Unbind the click carries an empty
            // title.
            subject.OnNext(new BadgeViewTypeClick.EstateClick(Id, Title));
        }
    }
}
