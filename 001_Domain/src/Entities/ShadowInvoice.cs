/*
 * Plain data holder pairing an email with string-to-string choices.
 */
using System.Collections.Generic;

namespace Domain.Entities
{
    public class ShadowInvoice
    {
        public string email;
        public Dictionary<string, string> choices;
    }
}
