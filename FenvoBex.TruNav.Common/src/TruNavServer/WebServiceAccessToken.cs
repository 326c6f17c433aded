namespace FenvoBex.TruNav.Common.TruNavServer
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [Serializable()]
    [DataContract(Name = "WebServiceAccessToken", Namespace = "http://schemas.datacontract.org/2004/07/FenvoBex.TruNav.Common")]
    public class WebServiceAccessToken : WebServiceToken
    {
        public WebServiceAccessToken()
        {
        }
    }
}
