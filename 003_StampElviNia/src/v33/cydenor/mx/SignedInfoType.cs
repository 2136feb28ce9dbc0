namespace StampElviNia.v33.cydenor.mx {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using StampElviNia.dev.cydenor.mx;
    
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class SignedInfoType {
        /// <remarks/>
        public CanonicalizationMethodType CanonicalizationMethod;
        
        /// <remarks/>
        public SignatureMethodType SignatureMethod;
        
        /// <remarks/>
        [XmlElementAttribute("Reference")]
        public ReferenceType[] Reference;
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="ID")]
        public string Id;
    }
}
