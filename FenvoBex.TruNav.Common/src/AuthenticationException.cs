using System;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Carries the AuthenticationResult so callers can tell why sign-in failed. The message text is
    /// always the same.
    /// </summary>
    public class AuthenticationException : System.Exception
    {
        public AuthenticationResult Result;

        public AuthenticationException(AuthenticationResult result)
            : base("Authentication error")
        {
            this.Result = result;
        }
    }
}
