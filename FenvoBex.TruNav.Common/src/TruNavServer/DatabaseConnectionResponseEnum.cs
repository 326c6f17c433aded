using System.Web;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.ServiceModel.PeerResolvers;

namespace FenvoBex.TruNav.Common.TruNavServer
{
    #region Data Contracts

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "DatabaseConnectionResponseEnum", Namespace = "http://schemas.datacontract.org/2004/07/FenvoBex.TruNav.Common")]
    public enum DatabaseConnectionResponseEnum : int
    {
        [EnumMember]
        Success = 0,

        [EnumMember]
        Fail = 1,

        [EnumMember]
        MaxConnected = 2,

        [EnumMember]
        AllowTransferWithoutAsking = 3,

        [EnumMember]
        MaxConnectedTransferNotAllowed = 4
    }

    #endregion
}
