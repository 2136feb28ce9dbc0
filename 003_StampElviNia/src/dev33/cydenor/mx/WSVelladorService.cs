namespace StampElviNia.dev33.cydenor.mx {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using StampElviNia.dev.cydenor.mx;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="WSVelladorPortBinding", Namespace="http://wservicios/")]
    public class WSVelladorService : SoapHttpClientProtocol {
        
        public WSVelladorService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["StampElviNia.dev33.cydenor.mx.WSVelladorService"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "https://dev33.cydenor.example/WSVelladorService";
            }
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsTimbradoResponse Timbrar([XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string cfd, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string token) {
            object[] results = this.Invoke("Timbrar", new object[] {
                        cfd,
                        token});
            return ((wsTimbradoResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTimbrar(string cfd, string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Timbrar", new object[] {
                        cfd,
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public wsTimbradoResponse EndTimbrar(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((wsTimbradoResponse)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsAutenticarResponse Autenticar([XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string usuario, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string contrasena) {
            object[] results = this.Invoke("Autenticar", new object[] {
                        usuario,
                        contrasena});
            return ((wsAutenticarResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAutenticar(string usuario, string contrasena, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Autenticar", new object[] {
                        usuario,
                        contrasena}, callback, asyncState);
        }
        
        /// <remarks/>
        public wsAutenticarResponse EndAutenticar(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((wsAutenticarResponse)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsCancelacionResponse Cancelacion_1([XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string rfcEmisor, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string fecha, [XmlElementAttribute("folios", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] folios, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)] byte[] publicKey, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)] byte[] privateKey, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string password, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string token) {
            object[] results = this.Invoke("Cancelacion_1", new object[] {
                        rfcEmisor,
                        fecha,
                        folios,
                        publicKey,
                        privateKey,
                        password,
                        token});
            return ((wsCancelacionResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCancelacion_1(string rfcEmisor, string fecha, string[] folios, byte[] publicKey, byte[] privateKey, string password, string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Cancelacion_1", new object[] {
                        rfcEmisor,
                        fecha,
                        folios,
                        publicKey,
                        privateKey,
                        password,
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public wsCancelacionResponse EndCancelacion_1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((wsCancelacionResponse)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsCancelacionResponse Cancelacion_2([XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string rfcEmisor, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string fecha, [XmlElementAttribute("folios", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] folios, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] SignatureType signatureType, [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string token) {
            object[] results = this.Invoke("Cancelacion_2", new object[] {
                        rfcEmisor,
                        fecha,
                        folios,
                        signatureType,
                        token});
            return ((wsCancelacionResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCancelacion_2(string rfcEmisor, string fecha, string[] folios, SignatureType signatureType, string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Cancelacion_2", new object[] {
                        rfcEmisor,
                        fecha,
                        folios,
                        signatureType,
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public wsCancelacionResponse EndCancelacion_2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((wsCancelacionResponse)(results[0]));
        }
    }
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://wservicios/")]
    public class wsTimbradoResponse {
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cfdi;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string codigo;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mensaje;
    }
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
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
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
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
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public class SignatureType {
        
        /// <remarks/>
        public SignedInfoType SignedInfo;
        
        /// <remarks/>
        [XmlElementAttribute(DataType="base64Binary")]
        public byte[] SignatureValue;
        
        /// <remarks/>
        public KeyInfoType KeyInfo;
        
        /// <remarks/>
        [XmlElementAttribute("Object")]
        public ObjectType[] Object;
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="ID")]
        public string Id;
    }
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://wservicios/")]
    public class folio {
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string estatusUUID;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mensaje;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string uuid;
    }
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://wservicios/")]
    public class wsCancelacionResponse {
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string acuse;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string codEstatus;
        
        /// <remarks/>
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public folio[] folios;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mensaje;
    }
    
    /// <remarks/>
    [SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://wservicios/")]
    public class wsAutenticarResponse {
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mensaje;
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string token;
    }
}
