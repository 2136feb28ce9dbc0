/*
 * A command-line client that either stamps a CFDI XML file or cancels a list of UUIDs through a
 * SOAP service, using either the production or the test client depending on the service letter.
 * Main checks the arguments and stores them in static fields. It creates one of servP or servT,
 * then calls Timbra or Cancela. Both of those authenticate first with the PAC user and password to
 * get a token, then send the request with that token. Results go to files named after the input
 * plus ".out" (and ".folios" for cancellation). Failures are reported as numbered console lines,
 * and exceptions from the service or from file I/O are not caught.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Prod = StampElviNia.www.cydenor.mx;
using Test = StampElviNia.dev.cydenor.mx;

namespace StampElviNia
{
    internal class Program
    {
        public static string cPacUsr = string.Empty;
        public static string cPacPwd = string.Empty;
        public static string cFile = string.Empty;
        public static string cServicio = string.Empty;
        public static string cAccion = string.Empty;
        public static string cFileCer = string.Empty;
        public static string cFileKey = string.Empty;
        public static string cPassKey = string.Empty;
        public static string cRFC = string.Empty;
        public static string cToken = string.Empty;
        public static string cMensaje = string.Empty;
        /// <summary>
        /// Main creates only the client that matches cServicio and leaves the other null, so every
        /// later use must branch on cServicio the same way Main did.
        /// </summary>
        public static Prod.WSVelladorService servP = null;
        public static Test.WSVelladorService servT = null;
        /// <summary>
        /// The latest authentication response for the selected service; Timbra and Cancela read
        /// respP.token or respT.token from here when calling the service.
        /// </summary>
        public static Prod.wsAutenticarResponse respP = null;
        public static Test.wsAutenticarResponse respT = null;

        public static void Main(string[] args)
        {
            // The first five arguments are required for both actions: user, password, input file,
            // service letter and action letter.
            if (args.Length < 5)
            {
                Console.WriteLine("0000 [ERROR] Número de argumentos inválido: {0}", args.Length);
                printHelp();
                return;
            }

            cPacUsr = args[0];
            cPacPwd = args[1];
            cFile = args[2];
            // Upper-casing lets "p", "t" and "c" be accepted as well as their capital forms.
            cServicio = args[3].ToUpper();
            cAccion = args[4].ToUpper();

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

            // Cancellation needs the certificate, key, key password and RFC as arguments six to
            // nine, so a "C" run with five to eight arguments stops here.
            if (cAccion == "C" && args.Length < 9)
            {
                Console.WriteLine("0003 [ERROR] En cancelación son necesarios todos los parámetros.");
                printHelp();
                return;
            }

            // The four cancellation arguments are read when nine or more are given; any after the
            // ninth are ignored. A stamping run with six to eight arguments ignores the extras.
            if (args.Length >= 9)
            {
                cFileCer = args[5];
                cFileKey = args[6];
                cPassKey = args[7];
                cRFC = args[8];
            }

            Console.WriteLine("0010 Accede al WS {0}", cServicio);
            // The checks above allow only "P" or "T", so any other value here means the test
            // service.
            if (cServicio == "P")
                servP = new Prod.WSVelladorService();
            else
                servT = new Test.WSVelladorService();

            if (cAccion == "T")
                Timbra(cFile);
            else
                Cancela(cFile, cFileCer, cFileKey, cPassKey, cRFC);
        }

        private static void Timbra(string xmlFile)
        {
            string xmlString = string.Empty;
            string cfdi = string.Empty;
            int codigo = 0;
            string mensaje = string.Empty;
            XmlDocument doc = new XmlDocument();
            // With a null resolver, external references such as DTDs are not fetched while
            // loading.
            doc.XmlResolver = null;
            XmlDocument stamped = new XmlDocument();
            stamped.XmlResolver = null;

            if (!File.Exists(xmlFile))
            {
                Console.WriteLine("0030 No existe el archivo {0}", xmlFile);
                return;
            }

            // Only the file name is kept, so the copy is written to the current working directory,
            // not next to the input; for example "C:\in\f.xml" becomes "f_original.xml" in the
            // working directory.
            string originalFile = Path.GetFileNameWithoutExtension(xmlFile) + "_original.xml";
            // The copy is made before the addenda is removed, so it keeps the file exactly as given.
            File.Copy(xmlFile, originalFile, true);
            doc.Load(xmlFile);

            XmlElement root = doc.DocumentElement;
            XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
            nsManager.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            // The union accepts either lower-case or capitalised element names in the CFD v3
            // namespace. It matches only an addenda that is a direct child of the root, and
            // SelectSingleNode returns the first match.
            XmlNode addenda = root.SelectSingleNode("/cfdi:comprobante/cfdi:addenda | /cfdi:Comprobante/cfdi:Addenda", nsManager);
            if (addenda != null)
            {
                // The addenda is taken out of the document in memory, which is what the service
                // receives, so the input file keeps it until a stamped CFDI replaces the file. The
                // node object is kept in memory to be re-attached afterwards.
                root.RemoveChild(addenda);
            }

            Console.WriteLine("0020 Lee archivo xml {0}", xmlFile);
            Console.WriteLine("0040 Autenticación... obtener token");
            if (cServicio == "P")
            {
                respP = servP.Autenticar(cPacUsr, cPacPwd);
                cToken = respP.token;
                cMensaje = respP.mensaje;
            }
            else
            {
                respT = servT.Autenticar(cPacUsr, cPacPwd);
                cToken = respT.token;
                cMensaje = respT.mensaje;
            }

            // If authentication fails, the method returns before the stamping call and no ".out"
            // file is written.
            if (string.IsNullOrEmpty(cToken))
            {
                Console.WriteLine("0045 Error al Autenticar: {0}", cMensaje);
                return;
            }

            // The service receives the serialised in-memory document, which has the addenda
            // removed.
            xmlString = doc.OuterXml;
            Console.WriteLine("0050 Solicitud de timbrado");
            if (cServicio == "P")
            {
                Prod.wsTimbradoResponse response = servP.Timbrar(xmlString, respP.token);
                cfdi = response.cfdi;
                mensaje = response.mensaje;
                codigo = response.codigo;
            }
            else
            {
                Test.wsTimbradoResponse response = servT.Timbrar(xmlString, respT.token);
                cfdi = response.cfdi;
                mensaje = response.mensaje;
                codigo = response.codigo;
            }

            // On failure, ".out" holds the code and message joined by a space (code 5 with message
            // "x" gives "5 x") and the input file is left unchanged.
            if (string.IsNullOrEmpty(cfdi))
            {
                string error = codigo.ToString() + " " + mensaje;
                Console.WriteLine("0070 Error al timbrar: {0}", error);
                File.WriteAllText(xmlFile + ".out", error);
                return;
            }

            Console.WriteLine("0080 CFDI Timbrado");
            // The response is written to disk first and then parsed from there, so ".out" exists
            // even if loading it as XML throws.
            File.WriteAllText(xmlFile + ".out", cfdi);
            stamped.Load(xmlFile + ".out");

            XmlNamespaceManager comprobanteNs = new XmlNamespaceManager(stamped.NameTable);
            comprobanteNs.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            // The input file is replaced only when the stamped document's root is a cfdi:Comprobante.
            XmlNode comprobante = stamped.DocumentElement.SelectSingleNode("/cfdi:comprobante | /cfdi:Comprobante", comprobanteNs);
            if (comprobante != null)
            {
                if (addenda != null)
                {
                    // The addenda node belongs to doc, so it must be imported into stamped before
                    // it can be appended; it becomes the last child of the root.
                    XmlNode imported = stamped.ImportNode(addenda, true);
                    stamped.DocumentElement.AppendChild(imported);
                }
                // After this the input path holds the stamped CFDI with its addenda, while ".out"
                // keeps the service's version without the addenda.
                File.Delete(xmlFile);
                stamped.Save(xmlFile);
            }
        }

        private static void Cancela(string iniFile, string fileCer, string fileKey, string passKey, string RFC)
        {
            List<string> uuids = new List<string>();
            Prod.folio[] foliosP = null;
            Test.folio[] foliosT = null;
            string acuse = string.Empty;
            string codEstatus = string.Empty;
            string mensaje = string.Empty;
            byte[] certificado = null;
            byte[] llave = null;

            if (!File.Exists(iniFile))
            {
                Console.WriteLine("0030 No existe el archivo {0}", iniFile);
                return;
            }

            Console.WriteLine("0020 Lee archivo ini {0}", iniFile);
            string[] lines = File.ReadAllLines(iniFile);
            // The header check is case-sensitive, so a first line of "[uuid]" or " [UUID]" is
            // rejected.
            if (lines.Length == 0 || string.Compare(lines[0], "[UUID]") != 0)
            {
                Console.WriteLine("0035 Archivo ini inválido");
                return;
            }

            foreach (string line in lines)
            {
                // Lines are not trimmed, so a line of spaces is sent as a UUID. Repeated "[UUID]"
                // lines are skipped, but repeated UUIDs are sent as many times as they appear.
                if (line.Length != 0 && string.Compare(line, "[UUID]") != 0)
                    uuids.Add(line);
            }

            if (!File.Exists(fileCer))
            {
                Console.WriteLine("0036 No existe el archivo {0}", fileCer);
                return;
            }

            if (!File.Exists(fileKey))
            {
                Console.WriteLine("0037 No existe el archivo {0}", fileKey);
                return;
            }

            // The certificate and key are sent as raw file bytes; ReadFile closes each stream it
            // is given.
            certificado = ReadFile(File.OpenRead(fileCer));
            llave = ReadFile(File.OpenRead(fileKey));

            Console.WriteLine("0040 Autenticación... obtener token");
            if (cServicio == "P")
            {
                respP = servP.Autenticar(cPacUsr, cPacPwd);
                cToken = respP.token;
                cMensaje = respP.mensaje;
            }
            else
            {
                respT = servT.Autenticar(cPacUsr, cPacPwd);
                cToken = respT.token;
                cMensaje = respT.mensaje;
            }

            if (string.IsNullOrEmpty(cToken))
            {
                Console.WriteLine("0045 Error al Autenticar: {0}", cMensaje);
                return;
            }

            Console.WriteLine("0050 Solicitud de cancelacion");
            // The local date and time of the request, e.g. "yyyy-MM-ddTHH:mm:ss".
            string fecha = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(' ', 'T');
            if (cServicio == "P")
            {
                // The RFC is upper-cased, and the UUIDs are sent in file order.
                Prod.wsCancelacionResponse response = servP.Cancelacion_1(RFC.ToUpper(), fecha, uuids.ToArray(), certificado, llave, passKey, respP.token);
                acuse = response.acuse;
                mensaje = response.mensaje;
                codEstatus = response.codEstatus;
                foliosP = response.folios;
            }
            else
            {
                Test.wsCancelacionResponse response = servT.Cancelacion_1(RFC.ToUpper(), fecha, uuids.ToArray(), certificado, llave, passKey, respT.token);
                acuse = response.acuse;
                mensaje = response.mensaje;
                codEstatus = response.codEstatus;
                foliosT = response.folios;
            }

            Console.WriteLine("0060 Status: " + codEstatus);
            Console.WriteLine("0065 Mensaje: " + mensaje);

            // An empty acuse means failure. In that case ".out" holds "ERROR: " followed by the
            // status and message, and no ".folios" file is written.
            if (string.IsNullOrEmpty(acuse))
            {
                string error = "ERROR: " + codEstatus + " " + mensaje;
                Console.WriteLine("0070 Error al cancelar: {0}", error);
                File.WriteAllText(iniFile + ".out", error);
                return;
            }

            Console.WriteLine("0080 CFDIs Cancelados");
            File.WriteAllText(iniFile + ".out", acuse);

            // Each folio becomes one line "uuid|estatusUUID|mensaje" followed by a newline; for
            // example uuid "A", status "201" and message "ok" give "A|201|ok".
            string folios = string.Empty;
            if (cServicio == "P")
            {
                foreach (Prod.folio item in foliosP)
                    folios = folios + item.uuid + "|" + item.estatusUUID + "|" + item.mensaje + Environment.NewLine;
            }
            else
            {
                foreach (Test.folio item in foliosT)
                    folios = folios + item.uuid + "|" + item.estatusUUID + "|" + item.mensaje + Environment.NewLine;
            }
            File.WriteAllText(iniFile + ".folios", folios);
        }

        private static void printHelp()
        {
            Console.WriteLine("uso: StampElviNia <usuarioPAC> <passwordPAC> <archivoXML|archivoINI> <tipoServicio> <accion> [archivoCert] [archivoKey] [passKey] [RFC]");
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
        /// Reads the whole stream into a buffer sized from its Length. Read may return fewer bytes
        /// than asked for, so the loop keeps reading at the next offset; it ends when Read returns
        /// 0, which also happens once offset reaches length. The stream is closed in finally even
        /// if a read throws, so callers hand over the stream and must not use it afterwards.
        /// </summary>
        private static byte[] ReadFile(FileStream fileStream)
        {
            byte[] buffer;
            try
            {
                int length = (int)fileStream.Length;
                buffer = new byte[length];
                int offset = 0;
                int read;
                while ((read = fileStream.Read(buffer, offset, length - offset)) > 0)
                    offset += read;
            }
            finally
            {
                fileStream.Close();
            }
            return buffer;
        }
    }
}
