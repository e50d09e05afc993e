namespace Domain.Entities
{
    /// <summary>
    /// When the hints are shown.
    /// </summary>
    public enum HintMode
    {
        OncePerLaunch,
    }
}
