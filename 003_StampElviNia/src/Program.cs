/*
 * Runs a console tool that either stamps one CFDI XML file or cancels a list of UUIDs through a
 * SOAP web service. Production and test endpoints are served by two generated client classes of
 * the same shape. Main parses the positional arguments into static fields, creates only the client
 * chosen by the service flag, then calls Timbra or Cancela. Both operations authenticate first,
 * keep the token in shared static fields and reuse it for the actual request. Results and errors
 * go to the console and to a file named after the input with ".out" appended.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using WSV33 = StampElviNia.v33.cydenor.mx;
using WSDev33 = StampElviNia.dev33.cydenor.mx;

namespace StampElviNia
{
	class Program
	{
		/// <summary>
		/// Filled from positional arguments in Main; the certificate, key, password and RFC fields
		/// stay empty unless at least nine arguments are given.
		/// </summary>
		public static string cPacUsr = string.Empty;
		public static string cPacPwd = string.Empty;
		public static string cFile = string.Empty;
		public static string cServicio = string.Empty;
		public static string cAccion = string.Empty;
		public static string cFileCer = string.Empty;
		public static string cFileKey = string.Empty;
		public static string cPassKey = string.Empty;
		public static string cRFC = string.Empty;
		
		/// <summary>
		/// Set by whichever of Timbra or Cancela authenticates; cMensaje also carries the network
		/// error text built in the catch blocks.
		/// </summary>
		public static string cToken = string.Empty;
		public static string cMensaje = string.Empty;
		
		/// <summary>
		/// Only one of these two clients is created, matching cServicio, and every later call
		/// branches on cServicio the same way, so the null one is not used.
		/// </summary>
		public static WSV33.WSVelladorService servP = null;
		public static WSDev33.WSVelladorService servT = null;

		/// <summary>
		/// Kept so the service call can pass the token from the same response object that set
		/// cToken.
		/// </summary>
		public static WSV33.wsAutenticarResponse respP = null;
		public static WSDev33.wsAutenticarResponse respT = null;
		
		public static void Main(string[] args)
		{
			// Five arguments are the minimum for either action; the usage text is printed on every
			// validation failure.
			if(args.Length < 5){
				Console.WriteLine("0000 [ERROR] Número de argumentos inválido: {0}", args.Length);
				PrintHelp();
				return;
			}
			
			cPacUsr = args[0];
			cPacPwd = args[1];
			cFile = args[2];
			// Upper-casing makes the flags case-insensitive, so "p" and "c" are accepted as "P"
			// and "C".
			cServicio = args[3].ToUpper();
			cAccion = args[4].ToUpper();
			
			if(cServicio != "T" && cServicio != "P"){
				Console.WriteLine("0001 [ERROR] Tipo de servicio inválido: {0}", cServicio);
				PrintHelp();
				return;
			}
			if(cAccion != "T" && cAccion != "C"){
				Console.WriteLine("0002 [ERROR] Tipo de acción inválida: {0}", cAccion);
				PrintHelp();
				return;
			}
			
			// Cancellation needs the certificate, key, key password and RFC in positions 5 to 8,
			// so fewer than nine arguments is rejected only for action C.
			if(cAccion == "C" && args.Length < 9){
				Console.WriteLine("0003 [ERROR] En cancelación son necesarios todos los parámetros.");
				PrintHelp();
				return;
			}
				
			// With nine or more arguments these are read even when stamping, where they go unused.
			if(args.Length >= 9){
				cFileCer = args[5];
				cFileKey = args[6];
				cPassKey = args[7];
				cRFC = args[8];
			}
			
			Console.WriteLine("0010 Accede al WS {0}", cServicio);
			// Must happen before Timbra or Cancela, which call the client without creating one.
			if(cServicio == "P"){
				servP = new WSV33.WSVelladorService();
			}else{
				servT = new WSDev33.WSVelladorService();
			}
			
			if (cAccion == "T"){
				Timbra(cFile);
			}else{
				Cancela(cFile, cFileCer, cFileKey, cPassKey, cRFC);
			}
		}
		
		/// <summary>
		/// Stamps one XML file: strips any Addenda, sends the rest with a fresh token, and writes
		/// either the stamped CFDI or an error text to xmlFile + ".out".
		/// </summary>
		private static void Timbra(string xmlFile){
			string strXmlIn = string.Empty;
			string strXmlOut = string.Empty;
			string strCodigo = string.Empty;
			string strMensaje = string.Empty;
			string strArchivoOriginal = string.Empty;
			
			XmlDocument docIn = new XmlDocument();
			XmlDocument docOut = new XmlDocument();
			// With no resolver, the loaded documents cannot pull in external DTDs or entities.
			docIn.XmlResolver = null;
			docOut.XmlResolver = null;
			
			// Even a missing input produces an .out file, so a caller waiting for it gets a
			// result.
			if(!System.IO.File.Exists(xmlFile)){
				Console.WriteLine("0030 No existe el archivo {0}", xmlFile);
				System.IO.File.WriteAllText(xmlFile + ".out", "No existe el archivo");
				return;
			}
			
			// Only the file name survives GetFileNameWithoutExtension, so for "C:\in\f1.xml" the
			// backup is "f1_original.xml" in the current working directory, overwritten if
			// present.
			strArchivoOriginal = Path.GetFileNameWithoutExtension(xmlFile) + "_original.xml";
			System.IO.File.Copy(xmlFile, strArchivoOriginal, true);
			
			docIn.Load(xmlFile);
			
			XmlElement root = docIn.DocumentElement;
			
			XmlNamespaceManager nsManager = new XmlNamespaceManager(docIn.NameTable);
			nsManager.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
			
			// The Addenda is removed before the XML is serialized for sending, and the detached
			// node is kept so it can be put back into the stamped result.
			XmlNode nodoAddenda = root.SelectSingleNode("/cfdi:Comprobante/cfdi:Addenda", nsManager);
			
			if (nodoAddenda != null) {
				Console.WriteLine("0015 Eliminando addenda ");
				root.RemoveChild(nodoAddenda);
			}
			
			Console.WriteLine("0020 Lee archivo xml {0}", xmlFile);
			
			Console.WriteLine("0040 Autenticación... obtener token");
			
			// Only WebException is caught here; any other exception from the call ends the program
			// without an .out file.
			try{
				if(cServicio == "P"){
					respP = servP.Autenticar(cPacUsr, cPacPwd);
					cToken = respP.token;
					cMensaje = respP.mensaje;
				}else{
					respT = servT.Autenticar(cPacUsr, cPacPwd);
					cToken = respT.token;
					cMensaje = respT.mensaje;
				}
			}catch(System.Net.WebException ex){
				cMensaje = ex.Message + ", revise la configuración de la red.";
				Console.WriteLine("0042 [Error] {0}", cMensaje);
				System.IO.File.WriteAllText(xmlFile + ".out", cMensaje, System.Text.Encoding.UTF8);
				return;
			}
			// An empty token with no exception means the service rejected the credentials; its
			// message becomes the .out content.
			if(string.IsNullOrEmpty(cToken)){
				Console.WriteLine("0045 [Error] No se pudo Autenticar: {0}", cMensaje);
				System.IO.File.WriteAllText(xmlFile + ".out", cMensaje);
				return;
			}
			
			strXmlIn = docIn.OuterXml;
			
			Console.WriteLine("0050 Solicitud de timbrado");
			
			try{
				if(cServicio == "P"){
					WSV33.wsTimbradoResponse oTimb = servP.Timbrar(strXmlIn, respP.token);
					strXmlOut = oTimb.cfdi;
					strMensaje = oTimb.mensaje;
					strCodigo = oTimb.codigo;
				}else{
					WSDev33.wsTimbradoResponse oTimb = servT.Timbrar(strXmlIn, respT.token);
					strXmlOut = oTimb.cfdi;
					strMensaje = oTimb.mensaje;
					strCodigo = oTimb.codigo;
				}
			}catch(System.Net.WebException ex){
				cMensaje = ex.Message + ", revise la configuración de la red.";
				Console.WriteLine("0042 [Error] {0}", cMensaje);
				System.IO.File.WriteAllText(xmlFile + ".out", cMensaje, System.Text.Encoding.UTF8);
				return;
			}
			
			// An empty cfdi marks failure, and the .out then holds the code and message joined by
			// a space.
			if(string.IsNullOrEmpty(strXmlOut)){
				string cError = strCodigo + " " + strMensaje;
				Console.WriteLine("0070 Error al timbrar: {0}", cError);
				System.IO.File.WriteAllText(xmlFile + ".out", cError);
				return;
			}
			
			Console.WriteLine("0080 CFDI Timbrado");
			System.IO.File.WriteAllText(xmlFile + ".out", strXmlOut);
			
			// Re-reading the .out turns the returned string into a document so the Addenda can be
			// appended.
			docOut.Load(xmlFile + ".out");
			
			XmlElement rootOut = docOut.DocumentElement;
			
			XmlNamespaceManager nsManagerOut = new XmlNamespaceManager(docOut.NameTable);
			nsManagerOut.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
			
			XmlNode facturaOut = rootOut.SelectSingleNode("/cfdi:Comprobante", nsManagerOut);
			
			// If the root is not a cfdi Comprobante, the input file is left unchanged and only the
			// .out holds the stamped XML.
			if (facturaOut != null) {
				
				// ImportNode is needed because the node belongs to docIn; appending it to docOut
				// directly would throw.
				if (nodoAddenda != null) {
					XmlNode nvoNodoAddenda = docOut.ImportNode(nodoAddenda, true);
					docOut.DocumentElement.AppendChild(nvoNodoAddenda);
				}
				
				// The input file is replaced by the stamped CFDI plus addenda; the untouched input
				// survives only as the _original backup.
				System.IO.File.Delete(xmlFile);
				docOut.Save(xmlFile);
			}
		}
		
		/// <summary>
		/// Cancels the UUIDs listed in an INI-style file, sending certificate and key bytes with
		/// the token, and writes the acknowledgement to iniFile + ".out" and a per-folio summary to
		/// iniFile + ".folios".
		/// </summary>
		private static void Cancela(string iniFile, string fileCer, string fileKey, string passKey, string RFC){
			List<string> lstUuids = new List<string>();
			WSV33.folio[] foliosP = null;
			WSDev33.folio[] foliosT = null;
			string acuse = string.Empty;
			string codEstatus = string.Empty;
			string mensaje = string.Empty;
			
			byte[] publicKey = null;
			byte[] privateKey = null;
			
			if(!System.IO.File.Exists(iniFile)){
				Console.WriteLine("0030 No existe el archivo {0}", iniFile);
				return;
			}
			
			Console.WriteLine("0020 Lee archivo ini {0}", iniFile);
			string[] lines = System.IO.File.ReadAllLines(iniFile);
			// The first line must be exactly "[UUID]" under a case-sensitive comparison; an empty
			// file or any other header stops here without writing an .out.
			if(lines.Length == 0 || string.Compare(lines[0], "[UUID]") != 0){
				Console.WriteLine("0035 Archivo ini inválido");
				return;
			}
			
			// Every other non-empty line is taken as a UUID as written, with no trimming or
			// duplicate check; a repeated "[UUID]" line is skipped.
			foreach(string line in lines){
				if(line.Length == 0 || string.Compare(line, "[UUID]") == 0) continue;
				
				lstUuids.Add(line);
			}
			
			if (!System.IO.File.Exists(fileCer)){
				Console.WriteLine("0036 No existe el archivo {0}", fileCer);
				return;
			}
			if (!System.IO.File.Exists(fileKey)){
				Console.WriteLine("0037 No existe el archivo {0}", fileKey);
				return;
			}
			
			// Both files are sent as raw bytes; nothing here parses the certificate or key.
			publicKey = ReadFile(System.IO.File.OpenRead(fileCer));
			privateKey = ReadFile(System.IO.File.OpenRead(fileKey));
			
			Console.WriteLine("0040 Autenticación... obtener token");

			try{
				if(cServicio == "P"){
					respP = servP.Autenticar(cPacUsr, cPacPwd);
					cToken = respP.token;
					cMensaje = respP.mensaje;
				}else{
					respT = servT.Autenticar(cPacUsr, cPacPwd);
					cToken = respT.token;
					cMensaje = respT.mensaje;
				}
			}catch(System.Net.WebException ex){
				cMensaje = ex.Message + ", revise la configuración de la red.";
				Console.WriteLine("0042 [Error] {0}", cMensaje);
				System.IO.File.WriteAllText(iniFile + ".out", cMensaje, System.Text.Encoding.UTF8);
				return;
			}
			
			// Unlike Timbra, a missing ini, certificate or key file exits earlier without an .out,
			// but an authentication failure does write one.
			if(string.IsNullOrEmpty(cToken)){
				Console.WriteLine("0045 Error al Autenticar: {0}", cMensaje);
				System.IO.File.WriteAllText(iniFile + ".out", cMensaje);
				return;
			}
			
			
			Console.WriteLine("0050 Solicitud de cancelacion");
			// Local time with no offset, formatted like yyyy-MM-ddTHH:mm:ss after the space is
			// swapped for 'T'.
			string fecha = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(' ', 'T');
			
			try{
				if(cServicio == "P"){
					// The RFC is upper-cased before sending, so lower-case input is accepted.
					WSV33.wsCancelacionResponse oResp = servP.Cancelacion_1(RFC.ToUpper(), fecha, lstUuids.ToArray(), publicKey, privateKey, passKey, respP.token);
					acuse = oResp.acuse;
					mensaje = oResp.mensaje;
					codEstatus = oResp.codEstatus;
					foliosP = oResp.folios;
				}else{
					WSDev33.wsCancelacionResponse oResp = servT.Cancelacion_1(RFC.ToUpper(), fecha, lstUuids.ToArray(), publicKey, privateKey, passKey, respT.token);
					acuse = oResp.acuse;
					mensaje = oResp.mensaje;
					codEstatus = oResp.codEstatus;
					foliosT = oResp.folios;
				}
			}catch(System.Net.WebException ex){
				cMensaje = ex.Message + ", revise la configuración de la red.";
				Console.WriteLine("0052 [Error] {0}", cMensaje);
				System.IO.File.WriteAllText(iniFile + ".out", cMensaje, System.Text.Encoding.UTF8);
				return;
			}
			
			Console.WriteLine("0060 Status: " + codEstatus);
			Console.WriteLine("0065 Mensaje: " + mensaje);
			
			// An empty acuse marks failure even when a status code came back; the .out then holds
			// "ERROR: " followed by code and message.
			if(string.IsNullOrEmpty(acuse)){
				string cError = "ERROR: " + codEstatus + " " + mensaje;
				Console.WriteLine("0070 Error al cancelar: {0}", cError);
				System.IO.File.WriteAllText(iniFile + ".out", cError);
				return;
			}
			
			Console.WriteLine("0080 CFDIs Cancelados");
			// The acuse overwrites any earlier .out content for this ini file.
			System.IO.File.WriteAllText(iniFile + ".out", acuse);
			
			// Each returned folio becomes one line of the form uuid|estatusUUID|mensaje, in the
			// order the service sent them.
			string strFolios = string.Empty;
			if(cServicio == "P"){
				foreach(WSV33.folio oFolio in foliosP){
					strFolios += oFolio.uuid + "|" + oFolio.estatusUUID + "|" + oFolio.mensaje + Environment.NewLine;
				}
			}else{
				foreach(WSDev33.folio oFolio in foliosT){
					strFolios += oFolio.uuid + "|" + oFolio.estatusUUID + "|" + oFolio.mensaje + Environment.NewLine;
				}
			}
			System.IO.File.WriteAllText(iniFile + ".folios", strFolios);
		}
		
		/// <summary>
		/// Lists the positional arguments in order; the bracketed ones are needed only for
		/// cancellation.
		/// </summary>
		private static void PrintHelp(){
			Console.WriteLine("uso: " + AppDomain.CurrentDomain.FriendlyName + " <usuarioPAC> <passwordPAC> <archivoXML|archivoINI> <tipoServicio> <accion> [archivoCert] [archivoKey] [passKey] [RFC]");
			Console.WriteLine("<usuarioPAC>             : Usuario para conectarse al WebService del PAC.");
			Console.WriteLine("<passwordPAC>            : Contraseña para conectarse al WebService del PAC.");
			Console.WriteLine("<archivoXML|archivoIni>  : Archivo XML a timbrar o INI que contiene los UUIDs a Cancelar.");
			Console.WriteLine("<tipoServicio>           : P para producción o T para pruebas.");
			Console.WriteLine("<accion>                 : Acción a realizar, T para timbrado y C para cancelación.");
			Console.WriteLine("[archivoCert]            : Archivo de Certificado para cancelar.");
			Console.WriteLine("[archivoKey]             : Archivo de Llave del certificado para cancelar.");
			Console.WriteLine("[passKey]                : Contraseña para la llave del certificado para cancelar.");
			Console.WriteLine("[RFC]                    : RFC de los uuids a cancelar.");
		}
		
		/// <summary>
		/// Reads a whole stream into an array sized by its Length and closes the stream in finally,
		/// even if reading throws.
		/// </summary>
		private static byte[] ReadFile(System.IO.FileStream fileStream) {
            int size;
            byte[] array;

            try {
                size = (int)fileStream.Length;
                array = new byte[size];
                int count = 0;
                int nRead;
                // Read may return fewer bytes than asked, so the loop resumes at count; once the
                // array is full the requested size is zero, Read returns 0 and the loop ends.
                while ((nRead = fileStream.Read(array, count, size - count)) > 0) {
                    count += nRead;
                }
            }
            finally {
                fileStream.Close();
            }
            return array;
        }
	}
}
