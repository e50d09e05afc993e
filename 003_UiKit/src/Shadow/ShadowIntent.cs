/*
 * Intents of the shadow view: choosing a finish option by its id, and sending the choices made so
 * far to an email as an invoice.
 */
using UiKit.Base;

namespace UiKit.Shadow
{
    public abstract class ShadowIntent : IIntent
    {
        public class Choose : ShadowIntent
        {
            public readonly string Id;

            public Choose(string id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Sends the choices made so far for this email.
        /// </summary>
        public class SendInvoice : ShadowIntent
        {
            public readonly string Email;

            public SendInvoice(string email)
            {
                Email = email;
            }
        }
    }
}
