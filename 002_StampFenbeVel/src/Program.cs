/*
 * Stamps an XML invoice or cancels a list of UUIDs through one of two generated SOAP clients,
 * chosen by the service letter P or T. Main checks the arguments and stores them in static fields,
 * creates only the matching client, then calls Timbra or Cancela. Those methods read the shared
 * fields (credentials, service letter, client) instead of taking them as parameters, so Main must
 * fill them first. Each run reports on the console and writes a .out file next to the input; a
 * successful cancellation also writes a .folios file.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Xml;
using System.Collections.Generic;
using System.Net;

namespace StampFenbeVel
{
	class Program
	{		
		/// <summary>
		/// Filled from the command line in Main and read by Timbra and Cancela; cMensaje holds the
		/// text of the last network error.
		/// </summary>
		public static string cPacUsr   = string.Empty;
		public static string cPacPwd   = string.Empty;
		public static string cFile     = string.Empty;
		public static string cServicio = string.Empty;
		public static string cAccion   = string.Empty;
		public static string cFileCer  = string.Empty;
		public static string cFileKey  = string.Empty;
		public static string cPassKey  = string.Empty;
		public static string cRFC      = string.Empty;
		public static string cMensaje  = string.Empty;
		/// <summary>
		/// Only one of servT and servP is created, matching cServicio; the other stays null.
		/// </summary>
		public static pruebas.fenbevel.com.mx.TimbradoServiceService servT  = null;       
		public static www.fenbevel.com.mx.TimbradoServiceService servP = null;   
		public static pruebas.fenbevel.com.mx.resultado respT = null;
		public static www.fenbevel.com.mx.resultado respP = null;
		
		/// <summary>
		/// Expects user, password, input file, service letter and action letter in that order; both
		/// letters are upper-cased, so lowercase passes. Example: "u p f.xml t t" passes with 5
		/// arguments and stamps through servT, while "u p f.ini p c" stops with 0003 because
		/// cancelling needs 9.
		/// </summary>
		public static void Main(string[] args)
		{
			if(args.Length < 5) 
			{
				Console.WriteLine("0000 [ERROR] Número de argumentos inválido: {0}", args.Length);
				printHelp();
				return;
			}
						
			cPacUsr   = args[0];
			cPacPwd   = args[1];
			cFile     = args[2];
			cServicio = args[3].ToUpper();
			cAccion   = args[4].ToUpper();
			
			if (cServicio != "T" && cServicio != "P")
			{
				Console.WriteLine("0001 [ERROR] Tipo de servicio inválido: {0}", cServicio);
				printHelp();
				return;
			}

			if (cAccion != "T" && cAccion != "C")
			{
				Console.WriteLine("0002 [ERROR] Tipo de acción inválida: {0}", cAccion);
				printHelp();
				return;
			}
			
			if (cAccion == "C" && args.Length < 9)
			{
				Console.WriteLine("0003 [ERROR] En cancelación son necesarios todos los parámetros.");
				printHelp();
				return;
			}
			
			// The certificate arguments are read when nine or more arguments are given; any after
			// the ninth are ignored, and fewer leave them empty.
			if (args.Length >= 9)
			{
				cFileCer  = args[5];
				cFileKey  = args[6];
				cPassKey  = args[7];
				cRFC      = args[8];
			}
			
			Console.WriteLine("0010 Accede al WS {0}", cServicio);
			// Any letter other than P reaching here is T, since the check above rejected
			// everything else.
			if (cServicio == "P")
			{
				servP  = new www.fenbevel.com.mx.TimbradoServiceService();				
			}
			else 
				servT = new pruebas.fenbevel.com.mx.TimbradoServiceService();				
			
			if (cAccion == "T")
				Timbra(cFile);
			else
				Cancela(cFile, cFileCer, cFileKey, cPassKey, cRFC );

		}

		/// <summary>
		/// Sends the XML in xmlFile, minus any Addenda, for stamping and writes the outcome to
		/// xmlFile + ".out". On success the returned document replaces xmlFile with the Addenda
		/// appended again; an untouched copy of the input is saved first.
		/// </summary>
		static void Timbra(string xmlFile)
		{
			string xmlString = string.Empty, codigo = string.Empty, mensaje = string.Empty, stampStatus = string.Empty;
			string cFileOriginal =  string.Empty; 
			
			XmlDocument xmlDoc    = new XmlDocument();		
			// With a null resolver, Load does not fetch external DTDs or entities referenced by
			// the input.
			xmlDoc.XmlResolver    = null;
			XmlDocument xmlDocOut = new XmlDocument();	
			xmlDocOut.XmlResolver = null;
			
			// Validación de existencia de archivo
			if(!File.Exists(xmlFile)) 
			{
				Console.WriteLine("0015 No existe el archivo {0}", xmlFile);
				// The missing-file case still writes a .out file, so a caller looking for it finds
				// the reason.
				File.WriteAllText(xmlFile + ".out", "No existe el archivo");
				return;
			}				
			// Only the file name is kept, so the copy lands in the working directory, not the
			// input's folder. For example, C:\in\f1.xml gives f1_original.xml in the working
			// directory, and it is overwritten on each run.
			cFileOriginal = Path.GetFileNameWithoutExtension(xmlFile) + "_original.xml";
			
			File.Copy(xmlFile, cFileOriginal, true);
            
	     	
			// Lectura de archivo XML
			xmlDoc.Load(xmlFile);  

			// Eliminar Addenda si existe; el XML sin dicho nodo se envía desde memoria.
			
			XmlElement root = xmlDoc.DocumentElement; 
			
			XmlNamespaceManager nameSpaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
			nameSpaceManager.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
			
			// Matches both lowercase and capitalised element names, but only as a direct child of
			// the root element.
			XmlNode nodeAddenda = root.SelectSingleNode("/cfdi:comprobante/cfdi:addenda | /cfdi:Comprobante/cfdi:Addenda", nameSpaceManager);
			if(nodeAddenda != null)
			{
				// The Addenda is removed from the document in memory before sending, so the service
				// only ever receives the document without it, while xmlFile keeps it until a stamped
				// result replaces the file. The node is kept in nodeAddenda so it can be appended to
				// the stamped result later.
				root.RemoveChild(nodeAddenda);				
				
			}
			
			Console.WriteLine("0020 Lee archivo xml {0}", xmlFile);
			// PreserveWhitespace is left false, so the XML sent is the reserialised document and
			// may differ in whitespace from the file.
			xmlString = xmlDoc.OuterXml;	
			
			Console.WriteLine("0050 Solicitud de timbrado");
			try
			{
				// The two clients return different resultado types with the same fields, so each
				// branch copies them into locals.
				if (cServicio == "P")
				{
					www.fenbevel.com.mx.resultado res = servP.timbrado(xmlString, cPacUsr, cPacPwd);
					codigo = res.codigo; mensaje = res.timbre; stampStatus = res.status;				
				}
				else 
				{
					pruebas.fenbevel.com.mx.resultado res = servT.timbrado(xmlString, cPacUsr, cPacPwd);
					codigo = res.codigo; mensaje = res.timbre; stampStatus = res.status;				
				}
			}
			catch(WebException we)
			{
				// Only WebException is caught; a SOAP fault or any other exception leaves Main
				// unhandled.
				cMensaje = we.Message + ", revise la configuración de la red.";
				Console.WriteLine("0042 [Error] {0}", cMensaje);
				File.WriteAllText(xmlFile + ".out", cMensaje, System.Text.Encoding.UTF8);				
				return;
			}

			// Validación de errores
			if(!string.IsNullOrEmpty(stampStatus))
			{
				Console.WriteLine("0070 Error al timbrar: {0}", stampStatus);
				// The status text is written first; when it starts with 307 it is overwritten by
				// the returned timbre, so .out then holds the document instead of the error.
				File.WriteAllText(xmlFile + ".out", stampStatus);
				
				// Comprobante en circulación
				if (stampStatus.StartsWith("307", StringComparison.Ordinal))
					File.WriteAllText(xmlFile + ".out", mensaje);
			}
			else
			{
				Console.WriteLine("0080 CFDI Timbrado");
				// The response is written to .out and reloaded from it, so .out keeps the response
				// as returned while xmlFile gets the version with the Addenda.
				File.WriteAllText(xmlFile + ".out", mensaje);
				
				xmlDocOut.Load(xmlFile + ".out");
							
				XmlElement rootOut = xmlDocOut.DocumentElement;
							
				XmlNamespaceManager nameSpaceManagerOut = new XmlNamespaceManager(xmlDocOut.NameTable);
				nameSpaceManagerOut.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
				
				// xmlFile is replaced only when the response root is a Comprobante element;
				// otherwise xmlFile keeps its content, Addenda included, and only .out holds the
				// response.
				if(rootOut.SelectSingleNode("/cfdi:comprobante | /cfdi:Comprobante", nameSpaceManagerOut) != null)
				{
					// Agregamos addenda si existe
					if(nodeAddenda != null)
					{
						// A deep ImportNode is needed because nodeAddenda belongs to xmlDoc and
						// cannot be appended to another document directly.
						XmlNode newAdd = xmlDocOut.ImportNode(nodeAddenda, true);
						xmlDocOut.DocumentElement.AppendChild(newAdd);
					}
					
					// Remplazamos el archivo original 
					File.Delete(xmlFile);
					xmlDocOut.Save(xmlFile);
				}

			}
			
			
		}

		
		/// <summary>
		/// Reads UUIDs from an INI-style file and sends them with the certificate and key as Base64
		/// and the Base64 password, writing the reply to iniFile + ".out". When the status is not
		/// 3000, it also parses the reply into iniFile + ".folios".
		/// </summary>
		static void Cancela(string iniFile, string fileCer, string fileKey, string passKey, string RFC )
		{
			List<string> uuids = new List<string>();
			// Ws
			www.fenbevel.com.mx.solCancelacion        objSol    = new www.fenbevel.com.mx.solCancelacion();	
			pruebas.fenbevel.com.mx.solCancelacion    objSolT   = new pruebas.fenbevel.com.mx.solCancelacion();
			
			string  respuesta = string.Empty, status = string.Empty, msgCancela = string.Empty, folios = string.Empty;
			
			// Validación de existencia de archivo
			if(!File.Exists(iniFile)) 
			{
				Console.WriteLine("0030 No existe el archivo {0}", iniFile);
				return;
			}		
			
			Console.WriteLine("0020 Lee archivo ini {0}", iniFile);
			string[] lines = System.IO.File.ReadAllLines(iniFile);
			
			// The first line must equal [UUID] exactly, case and spacing included. Every other
			// non-empty line except [UUID] is taken as a UUID as written, including surrounding
			// spaces and duplicates.
			if (lines.Length == 0 || string.Compare(lines[0], "[UUID]") != 0)
			{
				Console.WriteLine("0035 Archivo ini inválido");
				return;
			}

			//uuids
			foreach(string l in lines)
			{
				if (l.Length > 0 && string.Compare(l, "[UUID]") != 0 )
					uuids.Add(l);
			}
			
			if(!File.Exists(fileCer)) 
			{
				Console.WriteLine("0036 No existe el archivo {0}", fileCer);
				return;
			}	

			if (!File.Exists(fileKey))
			{
				Console.WriteLine("0037 No existe el archivo {0}", fileKey);
				return;				
			}
			
			Console.WriteLine("0050 Solicitud de cancelacion");
			
			DateTime serverTime = DateTime.Today;

			string fechaActual = serverTime.ToString("yyyy-MM-dd HH:mm:ss").Replace(' ', 'T');
			try
			{
				if (cServicio == "P")
				{
					objSol.certificado   = BinaryToBase64String(fileCer);
					objSol.llavePrivada  = BinaryToBase64String(fileKey);
					objSol.password      = EncodeTo64(passKey);
					objSol.uuid          = uuids.ToArray();

					respuesta  =    servP.cancelacion(objSol, cPacUsr ,cPacPwd );
					msgCancela = respuesta;
					// Status is the text before the first '-', or the whole response when it has none.
					status     = respuesta.Split('-')[0].Trim();
				}
				else
				{
					objSolT.certificado   = BinaryToBase64String(fileCer);
					objSolT.llavePrivada  = BinaryToBase64String(fileKey);
					objSolT.password      = EncodeTo64(passKey);
					objSolT.uuid          = uuids.ToArray();

					respuesta  = servT.cancelacion(objSolT, cPacUsr ,cPacPwd );
					msgCancela = respuesta;
					status     = respuesta.Split('-')[0].Trim();				
				}
			}
			catch(WebException we)
			{
				cMensaje = we.Message + ", revise la configuración de la red.";
				Console.WriteLine("0052 [Error] {0}", cMensaje);
				File.WriteAllText(iniFile + ".out", cMensaje, System.Text.Encoding.UTF8);				
				return;
			}
			
			Console.WriteLine("0060 Status: '" + status + "'");
			Console.WriteLine("0065 Mensaje: " + msgCancela);

			// Validación de errores
			if (string.Compare(status, "3000") == 0)
			{
				// Only a status of exactly 3000 counts as failure; any other status, even an empty
				// one, goes to the success branch below.
				string errorCancela = "ERROR: " + status + " " + msgCancela;
				Console.WriteLine("0070 Error al cancelar: {0}", errorCancela);
				File.WriteAllText(iniFile + ".out", errorCancela);
				
			}
			else
			{
				Console.WriteLine("0080 CFDIs Cancelados");
				File.WriteAllText(iniFile + ".out", msgCancela);
				
				
				// Takes the text after the first '-', or the whole message when there is no '-'
				// (dashIndex is -1) or when it starts with UUID, and splits it into ';'-separated
				// "text:uuid" entries. Example: "X - Cancelado correctamente: A1; Previamente
				// cancelado: B2" yields "A1|201|Cancelado correctamente" and "B2|202|Previamente
				// cancelado".
				int dashIndex = msgCancela.IndexOf('-');
				String cad = msgCancela.Substring(dashIndex + 1, msgCancela.Length - dashIndex - 1).Trim();
				if (msgCancela.StartsWith("UUID", StringComparison.Ordinal) ) cad = msgCancela.Trim() ; 
				String[] cads  = cad.Split(';');
				List<String> cfdis = new List<String> ();
				
				foreach(String elem in cads)
				{
					String[] parts = elem.Split(':');
					// An entry is skipped unless it has exactly one colon, and a UUID already
					// listed is ignored. If the text contains both keywords, 201 wins because it
					// is assigned last.
					if(parts.Length == 2 && !cfdis.Contains(parts[1].Trim()))
					{
						if(parts[0].ToLower().Contains("previamente") || parts[0].ToLower().Contains("correctamente"))
						{
							String estatus = String.Empty;
							cfdis.Add(parts[1].Trim());
							if(parts[0].ToLower().Contains("previamente"))
								estatus = "202";
							if(parts[0].ToLower().Contains("correctamente"))
								estatus = "201";
							folios+= parts[1].Trim() + "|" + estatus + "|" + parts[0].Trim() + System.Environment.NewLine;
						}
					}
				}
				// The file is written even when no entry matched, leaving it empty.
				File.WriteAllText(iniFile + ".folios", folios);
			}
		}
		
		/// <summary>
		/// Descripción: Codifica una cadena en un valor Base64.
		/// </summary>
		/// <param name="toEncode">string - cadena a codificar base 64</param>
		/// <returns></returns>
		public static string EncodeTo64(string toEncode)
		{
			// ASCII turns each non-ASCII character into '?' before encoding, so such passwords are
			// not sent as typed.
			byte[] toEncodeAsBytes  = System.Text.Encoding.ASCII.GetBytes(toEncode);
			string returnValue      = System.Convert.ToBase64String(toEncodeAsBytes);
			return returnValue;
		}
		
		/// <summary>
		/// Descripción: Descodifica una cadena de un valor Base64.
		/// </summary>
		/// <param name="encodedData">string - cadena a descodificar de base 64</param>
		/// <returns></returns>
		public static string DecodeFrom64(string encodedData)
		{
			// FromBase64String throws FormatException when the input is not valid Base64.
			byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
			string returnValue        = System.Text.Encoding.ASCII.GetString(encodedDataAsBytes);
			return returnValue;
		}
		
		/// <summary>
		/// Supplies the certificado and llavePrivada fields of the cancellation request.
		/// </summary>
		public static string BinaryToBase64String(string filePath)
		{ 
			try 
			{ 
				FileStream f = new System.IO.FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read); 
				// Reads the whole file at once and closes it, and the int cast limits it to files
				// under 2 GB. Any exception returns its message text in place of Base64, and that
				// text is sent as if it were the file.
				return System.Convert.ToBase64String(ReadFile(f)); 
			} 
			catch (System.Exception ex) {return ex.Message;} 
		}
		
		/// <summary>
		/// Read may return fewer bytes than asked, so it loops until Read returns 0; once the
		/// buffer is full the requested count is 0, which ends the loop. The finally block closes
		/// the stream even when reading throws.
		/// </summary>
		private static byte[] ReadFile(FileStream fileStream)
        {
            int length;
            byte[] bytes;
            try
            {
                length = (int)fileStream.Length;
                bytes = new byte[length];
                int readBytes = 0;
                int currentPartOfBytes; 

                while ((currentPartOfBytes = fileStream.Read(bytes, readBytes, length-readBytes)) > 0)
                {
                    readBytes += currentPartOfBytes;
                }
            }
            finally
            {
                fileStream.Close();
            }
            return bytes;
        }
		private static void printHelp()
		{
			Console.WriteLine("uso: " + AppDomain.CurrentDomain.FriendlyName + @" <usuarioPAC> <passwordPAC> <archivoXML|archivoINI> <tipoServicio> <accion> [archivoCert] [archivoKey] [passKey] [RFC]");
			Console.WriteLine(@"<usuarioPAC>             : Usuario para conectarse al WebService del PAC.");
			Console.WriteLine(@"<passwordPAC>            : Contraseña para conectarse al WebService del PAC.");
			Console.WriteLine(@"<archivoXML|archivoIni>  : Archivo XML a timbrar o INI que contiene los UUIDs a Cancelar.");
			Console.WriteLine(@"<tipoServicio>           : P para producción o T para pruebas.");
			Console.WriteLine(@"<accion>                 : Acción a realizar, T para timbrado y C para cancelación.");
			Console.WriteLine(@"[archivoCert]            : Archivo de Certificado para cancelar.");
			Console.WriteLine(@"[archivoKey]             : Archivo de Llave del certificado para cancelar.");
			Console.WriteLine(@"[passKey]                : Contraseña para la llave del certificado para cancelar.");
			Console.WriteLine(@"[RFC]                    : RFC de los uuids a cancelar.");		
		}
	}
	
}
