using System;
using FenvoBex.TruNav.Common;
using System.ServiceModel;

namespace FenvoBex.TruNav.WcfServer
{
    public partial class TruNavWebService
    {
        /// <summary>
        /// Turns a server exception into the fault the client translates back: the fault code is
        /// the ServerExceptionType name, and an authentication fault carries the
        /// AuthenticationResult name as its reason.
        /// </summary>
        private static Exception WrapIntoFaultException(Exception e)
        {
            var type = ServerExceptionType.Generic;
            var reason = e.Message;

            if (e is AuthenticationException)
            {
                type = ServerExceptionType.Authentication;
                reason = ((AuthenticationException)e).Result.ToString();
            }
            else if (e is DuplicateTitleException)
            {
                type = ServerExceptionType.DuplicateItem;
            }
            else if (e is ServerNotFoundException)
            {
                type = ServerExceptionType.ServerNotFound;
            }

            return new FaultException(reason, new FaultCode(type.ToString()));
        }
    }
}
