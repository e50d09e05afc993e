/*
 * Exception whose Message is text meant for the user, taken from a server error, a localized R key
 * or a plain string.
 */
using System;
using App.Gateways.Server;

namespace Domain.Entities
{
    /// <summary>
    /// Исключение, содержащее сообщение для пользователя.
    /// </summary>
    public class MessageException : Exception
    {
        public override string Message { get; }

        public MessageException(VelvovexError error)
        {
            Message = error.Message;
        }

        /// <summary>
        /// Localizes at construction, so the message keeps the language that was active at that
        /// moment.
        /// </summary>
        public MessageException(R message )
        {
            Message = Localization.Localized(message);
        }
        public MessageException(R message, params object[] args )
        {
            Message = Localization.Localized(message, args);
        }
        
        public MessageException(string message )
        {
            Message = message;
        }
    }
}
