namespace App.Gateways.Server
{
    /// <summary>
    /// The error body the tours server sends with a refusal: {"message": "..."}.
    /// </summary>
    public class VelvovexError
    {
        public string Message;
    }
}
