namespace StampFenbeVel.www.fenbevel.com.mx {
	using System.Diagnostics;
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;
	using System.Xml.Serialization;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="TimbradoServicePortBinding", Namespace="http://fenbevel.com")]
	public class TimbradoServiceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		public TimbradoServiceService() {
			string urlSetting = System.Configuration.ConfigurationManager.AppSettings["StampFenbeVel.www.fenbevel.com.mx.TimbradoServiceService"];
			if ((urlSetting != null)) {
				this.Url = urlSetting;
			}
			else {
				this.Url = "https://stamp.example:443/pac/TimbradoService";
			}
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://fenbevel.com", ResponseNamespace="http://fenbevel.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string cancelacion([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] solCancelacion solicitud, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string usuario, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string clave) {
			object[] results = this.Invoke("cancelacion", new object[] {
						solicitud,
						usuario,
						clave});
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult Begincancelacion(solCancelacion solicitud, string usuario, string clave, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("cancelacion", new object[] {
						solicitud,
						usuario,
						clave}, callback, asyncState);
		}
		
		public string Endcancelacion(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://fenbevel.com", ResponseNamespace="http://fenbevel.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public resultado timbrado([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string cfdi, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string usuario, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string clave) {
			object[] results = this.Invoke("timbrado", new object[] {
						cfdi,
						usuario,
						clave});
			return ((resultado)(results[0]));
		}
		
		public System.IAsyncResult Begintimbrado(string cfdi, string usuario, string clave, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("timbrado", new object[] {
						cfdi,
						usuario,
						clave}, callback, asyncState);
		}
		
		public resultado Endtimbrado(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((resultado)(results[0]));
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://fenbevel.com", ResponseNamespace="http://fenbevel.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string cancelacionAcuse([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] solCancelacion solicitud, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string usuario, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string clave) {
			object[] results = this.Invoke("cancelacionAcuse", new object[] {
						solicitud,
						usuario,
						clave});
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult BegincancelacionAcuse(solCancelacion solicitud, string usuario, string clave, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("cancelacionAcuse", new object[] {
						solicitud,
						usuario,
						clave}, callback, asyncState);
		}
		
		public string EndcancelacionAcuse(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://fenbevel.com", ResponseNamespace="http://fenbevel.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string cancelacionAcuseXml([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string solicitud, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string usuario, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string clave) {
			object[] results = this.Invoke("cancelacionAcuseXml", new object[] {
						solicitud,
						usuario,
						clave});
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult BegincancelacionAcuseXml(string solicitud, string usuario, string clave, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("cancelacionAcuseXml", new object[] {
						solicitud,
						usuario,
						clave}, callback, asyncState);
		}
		
		public string EndcancelacionAcuseXml(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fenbevel.com")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class solCancelacion {
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string certificado;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string llavePrivada;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string password;
		
		[System.Xml.Serialization.XmlElementAttribute("uuid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public string[] uuid;
	}
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fenbevel.com")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "5.1.0.5216-0e58df71")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class resultado {
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string codigo;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string status;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string timbre;
	}
}
