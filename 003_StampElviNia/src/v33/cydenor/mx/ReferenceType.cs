namespace StampElviNia.v33.cydenor.mx {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using StampElviNia.dev.cydenor.mx;
    
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class ReferenceType {
        /// <remarks/>
        [XmlArrayItemAttribute("Transform", IsNullable=false)]
        public TransformType[] Transforms;
        
        /// <remarks/>
        public DigestMethodType DigestMethod;
        
        /// <remarks/>
        [XmlElementAttribute(DataType="base64Binary")]
        public byte[] DigestValue;
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="ID")]
        public string Id;
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="anyURI")]
        public string URI;
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="anyURI")]
        public string Type;
    }
}
