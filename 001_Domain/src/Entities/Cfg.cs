namespace Domain.Entities
{
    /// <summary>
    /// Keys of Configuration's settings.
    /// </summary>
    public enum Cfg
    {
        FilesDomain, Fps, Lang, UseAzimuth, HintMode, TeleportDistance, Teleport, Volume, TargetCubemapFaceResolution, RenderScale, Jurisdiction, AppDomain, ApiDomain
    }
}
