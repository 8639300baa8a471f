using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace manager {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/Device.xsd")]
    public enum TextRule {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        LATIN,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/Device.xsd")]
    public enum StructureRule {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        ONELEVEL,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/Device.xsd")]
    public enum Encoding {
        
        /// <remarks/>
        MP3,
        
        /// <remarks/>
        OGG,
        
        /// <remarks/>
        FLAC,

        /// <remarks/>
        ETC,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/Device.xsd")]
    public enum ArtworkRule {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        EMBED,
    }
}
