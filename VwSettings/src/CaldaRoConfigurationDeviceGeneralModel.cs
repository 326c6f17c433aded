using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public enum CaldaRoConfigurationDeviceGeneralModel {
    
    /// <remarks/>
    ORCHID,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("DISCOVERY 1205 D")]
    DISCOVERY1205D,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("DISCOVERY 105 E")]
    DISCOVERY105E,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("DISCOVERY 105 D")]
    DISCOVERY105D,
    
    /// <remarks/>
    DC105E,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVD-W-IPSVC")]
    UVDWIPSVC,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVD-W-IPSVC-P")]
    UVDWIPSVCP,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVD-IPSVC")]
    UVDIPSVC,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVD-IPSVC-P")]
    UVDIPSVCP,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVC-IPSVC")]
    UVCIPSVC,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVC-IPSVC-P")]
    UVCIPSVCP,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVC-W-IPSVC")]
    UVCWIPSVC,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("UVC-W-IPSVC-P")]
    UVCWIPSVCP,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("VIDEO CONTENT ANALYSIS SERVER")]
    VIDEOCONTENTANALYSISSERVER,
}
