/*
 * Declares a WCF web contract whose single GET operation maps any request path onto a returned
 * stream.
 */
using System.IO;

using System.ServiceModel;
using System.ServiceModel.Web;


namespace FenvoBex.TruNav.WcfServer
{
    /// <summary>
    /// TruNav WebService Contract Interface
    /// </summary>
    [ServiceContract]
    public interface ITruNavWebServer
    {
        [OperationContract(Name = "Get"), WebGet(UriTemplate = "/{*path}")]
        Stream Get(string path);
    }
}
