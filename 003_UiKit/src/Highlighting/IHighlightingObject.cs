/*
 * Mouse enter, stay and exit callbacks for a highlightable object.
 */
namespace UiKit.Highlighting
{
    public interface IHighlightingObject
    {
        void OnMouseEnter();
        void OnMouseStay();
        void OnMouseExit();
    }
}
