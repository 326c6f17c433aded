/*
 * Exception whose message is the localized server-not-found text, fetched from CoordinatorText
 * when the exception is constructed.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    public class ServerNotFoundException : System.Exception
    {
        public ServerNotFoundException()
            : base(CoordinatorText.GetText(TextId.Common_ServerNotFound))
        {
        }
    }
}
