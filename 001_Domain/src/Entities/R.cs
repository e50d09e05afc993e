namespace Domain.Entities
{
    /// <summary>
    /// Localization keys: the name is the key of a "key:text" line in Resources lang/&lt;code&gt;.
    /// </summary>
    public enum R
    {
        TourOnMobile,
        CantLaunchTour,
        NoticeRu,
        binocular_no_textures,
        MyEstates,
        Portfolio,
        EstatesNotLoaded,
        ToursNotLoaded,
        StatusOnline,
        StatusPaused,
        StatusQueued,
        StatusDownloading,
        StatusOffline,
        StatusDeprecated,
        StatusCrash,
        AuthRefused,
        SignedInAs,
        TourIdNotFound,
        Language,
        StoredTours,
        NoStoredTours,
        Region,
        ShadowInvoiceSent,
        ShadowInvoiceFailed,
    }
}
