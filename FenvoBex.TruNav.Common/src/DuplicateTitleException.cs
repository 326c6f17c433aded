/*
 * Exception for a duplicate title, which can wrap the exception that caused it.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    public class DuplicateTitleException : System.Exception
    {
        public DuplicateTitleException() : base()
        {

        }

        /// <summary>
        /// The cause is kept as InnerException.
        /// </summary>
        public DuplicateTitleException(Exception innerException) 
            : base("Duplication title", innerException)
        {

        }
    }
}
