/*
 * Root of the server settings XML, mapped to the type name ServerSettings with two nested
 * sections. The constructor creates both sections, so neither is null by default.
 */
using CustomActionLibrary;
using System;
using System.Xml.Serialization;

namespace CustomActionLibrary
{
    [Serializable]
    [XmlType("ServerSettings")]
    public class SettingsServer
    {
        [XmlElement("ServiceSettings")]
        public ServiceSettings Service;
        [XmlElement("BusinessServiceSettings")]
        public BusinessServiceSettings Business;

        public SettingsServer()
        {
            Service = new ServiceSettings();
            Business = new BusinessServiceSettings();
        }
    }
}
