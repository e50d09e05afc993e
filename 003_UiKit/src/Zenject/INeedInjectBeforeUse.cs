namespace UiKit.Zenject
{
    /// <summary>
    /// Marks a component inside a view prefab that the view provider injects before the view is
    /// used.
    /// </summary>
    public interface INeedInjectBeforeUse
    {
    }
}
