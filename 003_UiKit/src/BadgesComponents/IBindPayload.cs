namespace UiKit.BadgesComponents
{
    /// <summary>
    /// Data bound to one badge; the creator makes the badge and takes it back.
    /// </summary>
    public interface IBindPayload
    {
        BadgesCreator Creator { get; }
    }
}
