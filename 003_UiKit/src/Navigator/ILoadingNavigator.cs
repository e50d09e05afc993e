namespace UiKit.Navigator
{
    /// <summary>
    /// Marks the navigators shown while something loads.
    /// </summary>
    public interface ILoadingNavigator
    {
    }
}
