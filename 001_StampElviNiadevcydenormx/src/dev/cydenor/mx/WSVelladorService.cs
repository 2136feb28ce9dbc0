namespace StampElviNia.dev.cydenor.mx {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.1.9729-7196a277")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WSVelladorPortBinding", Namespace="http://wservicios/")]
    public class WSVelladorService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public WSVelladorService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["StampElviNia.dev.cydenor.mx.WSVelladorService"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "https://dev.cydenor.mx:8081/WSTimbrado/WSVelladorService";
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsCancelacionResponse Cancelacion_1([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string rfcEmisor, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string fecha, [System.Xml.Serialization.XmlElementAttribute("folios", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] folios, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)] byte[] publicKey, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)] byte[] privateKey, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string password, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string token) {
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsCancelacionResponse Cancelacion_2([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string rfcEmisor, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string fecha, [System.Xml.Serialization.XmlElementAttribute("folios", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] folios, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] SignatureType signatureType, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string token) {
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
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsTimbradoResponse Timbrar([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string cfd, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string token) {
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://wservicios/", ResponseNamespace="http://wservicios/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsAutenticarResponse Autenticar([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string usuario, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string contrasena) {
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
    }
}
