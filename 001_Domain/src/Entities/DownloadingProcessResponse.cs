namespace Domain.Entities
{
    /// <summary>
    /// How one run of a tour's download ended.
    /// </summary>
    public enum DownloadingProcessResponse
    {
        Finish,
        Cancel,
        ErrorInternal,
        ErrorRetry,
    }
}
