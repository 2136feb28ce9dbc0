// Stand-in for the PACs' SOAP services: Cydenor's WSVelladorService (Autenticar, Timbrar,
// Cancelacion_1) and Fenbevel's TimbradoService (timbrado, cancelacion), which can't be reached
// here. It is neither PAC's service: it stamps with its own certificate number and keeps its
// accounts, tokens and stamps in memory for its life.
// Usage: dotnet run --project stubs/PacStub -- <port> <usuario:contraseña>...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PacStub
{
    public static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Cfdi = "http://www.sat.gob.mx/cfd/3";
        static readonly XNamespace Tfd = "http://www.sat.gob.mx/TimbreFiscalDigital";
        const string NoCertificadoSat = "99990000000000000001";

        static readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();
        static readonly HashSet<string> Tokens = new HashSet<string>();
        // Each UUID stamped here, with the Emisor's RFC and whether it has been cancelled.
        static readonly Dictionary<string, (string Rfc, bool Cancelled)> Stamps = new Dictionary<string, (string, bool)>(StringComparer.OrdinalIgnoreCase);

        public static void Main(string[] args)
        {
            foreach (string account in args.Skip(1))
            {
                int colon = account.IndexOf(':');
                Accounts[account.Substring(0, colon)] = account.Substring(colon + 1);
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("PacStub listening on http://127.0.0.1:{0}/", args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XElement body;
                try
                {
                    XElement op = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    Console.WriteLine("{0} {1}", context.Request.Url.AbsolutePath, op.Name.LocalName);
                    body = new XElement(op.Name.Namespace + (op.Name.LocalName + "Response"), new XElement("return", Dispatch(op)));
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
                }
                XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
                byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Operations are chosen only by the local name of the first element in the SOAP Body,
        /// whatever the URL path. Cancelacion_2, which the WSVelladorService proxy also declares,
        /// has no case here, so it reaches the default branch, and Main turns that exception into a
        /// SOAP fault with status 500.
        /// </summary>
        static object Dispatch(XElement op)
        {
            switch (op.Name.LocalName)
            {
                case "Autenticar":
                    if (!IsAccount(Value(op, "usuario"), Value(op, "contrasena")))
                        return new[] { new XElement("mensaje", "Usuario o contraseña inválidos"), new XElement("token", "") };
                    string token = Guid.NewGuid().ToString("N");
                    Tokens.Add(token);
                    return new[] { new XElement("mensaje", "Autenticado"), new XElement("token", token) };
                case "Timbrar":
                {
                    (int codigo, string mensaje, string cfdi) = Tokens.Contains(Value(op, "token")) ? Stamp(Value(op, "cfd")) : (300, "Token inválido", null);
                    return new[] { new XElement("cfdi", cfdi ?? ""), new XElement("codigo", codigo), new XElement("mensaje", mensaje) };
                }
                case "timbrado":
                {
                    (int codigo, string mensaje, string cfdi) = IsAccount(Value(op, "usuario"), Value(op, "clave")) ? Stamp(Value(op, "cfdi")) : (300, "Usuario o contraseña inválidos", null);
                    string status = cfdi == null ? codigo + " - " + mensaje : "";
                    string timbre = cfdi ?? (codigo == 307 ? Value(op, "cfdi") : "");
                    return new[] { new XElement("codigo", codigo), new XElement("status", status), new XElement("timbre", timbre) };
                }
                case "Cancelacion_1":
                {
                    string rfc = Value(op, "rfcEmisor");
                    string[] uuids = Values(op, "folios").ToArray();
                    string error = Tokens.Contains(Value(op, "token")) ? CheckRequest(Convert.FromBase64String(Value(op, "publicKey")), Convert.FromBase64String(Value(op, "privateKey")), Value(op, "password"), uuids) : "Token inválido";
                    if (error != null)
                        return new[] { new XElement("acuse", ""), new XElement("codEstatus", "300"), new XElement("mensaje", error) };
                    var folios = Cancel(uuids, rfc);
                    XElement acuse = new XElement("Acuse", new XAttribute("Fecha", Value(op, "fecha")), new XAttribute("RfcEmisor", rfc),
                        folios.Select(f => new XElement("Folios", new XElement("UUID", f.Uuid), new XElement("EstatusUUID", f.Estatus))));
                    return new[] { new XElement("acuse", acuse.ToString(SaveOptions.DisableFormatting)), new XElement("codEstatus", "1201"),
                        new XElement("folios", folios.Select(f => new XElement("folio", new XElement("estatusUUID", f.Estatus), new XElement("mensaje", f.Mensaje), new XElement("uuid", f.Uuid)))),
                        new XElement("mensaje", "Solicitud de cancelación procesada") };
                }
                case "cancelacion":
                {
                    XElement solicitud = op.Elements().First(e => e.Name.LocalName == "solicitud");
                    string[] uuids = Values(solicitud, "uuid").ToArray();
                    string error;
                    try
                    {
                        error = IsAccount(Value(op, "usuario"), Value(op, "clave")) ? CheckRequest(Convert.FromBase64String(Value(solicitud, "certificado")), Convert.FromBase64String(Value(solicitud, "llavePrivada")),
                            Encoding.ASCII.GetString(Convert.FromBase64String(Value(solicitud, "password"))), uuids) : "Usuario o contraseña inválidos";
                    }
                    catch (FormatException e)
                    {
                        error = "Base64 inválido: " + e.Message;
                    }
                    if (error != null)
                        return "3000 - " + error;
                    return "1201 - " + string.Join(";", Cancel(uuids, null).Select(f => f.Mensaje + ": " + f.Uuid));
                }
                default:
                    throw new InvalidOperationException("Operación desconocida: " + op.Name.LocalName);
            }
        }

        // The texts of a request element's children of that name, which the proxies send unqualified.
        static IEnumerable<string> Values(XElement parent, string name)
        {
            return parent.Elements().Where(e => e.Name.LocalName == name).Select(e => e.Value);
        }

        static string Value(XElement parent, string name)
        {
            return Values(parent, name).FirstOrDefault() ?? string.Empty;
        }

        static bool IsAccount(string usuario, string contrasena)
        {
            return Accounts.TryGetValue(usuario, out string expected) && expected == contrasena;
        }

        // Adds a tfd:TimbreFiscalDigital to the CFDI and remembers its UUID. Returns the stamped
        // XML, or null with the code and reason of the refusal.
        static (int Codigo, string Mensaje, string Cfdi) Stamp(string text)
        {
            XDocument doc;
            try
            {
                doc = XDocument.Parse(text, LoadOptions.PreserveWhitespace);
            }
            catch (XmlException e)
            {
                return (301, "XML mal formado: " + e.Message, null);
            }
            XElement root = doc.Root;
            if (root.Name != Cfdi + "Comprobante" && root.Name != Cfdi + "comprobante")
                return (301, "XML mal formado: la raíz no es cfdi:Comprobante", null);
            if (doc.Descendants(Tfd + "TimbreFiscalDigital").Any())
                return (307, "El CFDI contiene un timbre previo", null);

            XName complementoName = Cfdi + (root.Name.LocalName == "Comprobante" ? "Complemento" : "complemento");
            XElement complemento = root.Element(complementoName);
            if (complemento == null)
                root.Add(complemento = new XElement(complementoName));
            string uuid = Guid.NewGuid().ToString().ToUpperInvariant();
            string fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string selloCfd = Attribute(root, "Sello");
            string cadena = "||" + uuid + "|" + fecha + "|" + selloCfd + "|" + NoCertificadoSat + "||";
            string selloSat = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(cadena)));
            complemento.Add(new XElement(Tfd + "TimbreFiscalDigital", new XAttribute(XNamespace.Xmlns + "tfd", Tfd),
                new XAttribute("UUID", uuid), new XAttribute("FechaTimbrado", fecha), new XAttribute("SelloCFD", selloCfd),
                new XAttribute("NoCertificadoSAT", NoCertificadoSat), new XAttribute("SelloSAT", selloSat)));

            XElement emisor = root.Elements().FirstOrDefault(e => e.Name.LocalName.Equals("Emisor", StringComparison.OrdinalIgnoreCase));
            Stamps[uuid] = (emisor == null ? "" : Attribute(emisor, "Rfc"), false);
            doc.Declaration = new XDeclaration("1.0", "utf-8", null);
            return (200, "Timbrado correctamente", doc.Declaration + doc.ToString(SaveOptions.DisableFormatting));
        }

        static string Attribute(XElement element, string name)
        {
            return (string)(element.Attribute(name) ?? element.Attribute(name.ToLowerInvariant())) ?? "";
        }

        // The reason to refuse a cancellation, or null: the certificate must load, the key must
        // open with the password as an encrypted PKCS#8 key and match it, and a UUID must be given.
        static string CheckRequest(byte[] certificado, byte[] llave, string password, string[] uuids)
        {
            try
            {
                using X509Certificate2 cert = X509CertificateLoader.LoadCertificate(certificado);
                using RSA key = RSA.Create();
                key.ImportEncryptedPkcs8PrivateKey(password, llave, out _);
                using RSA publicKey = cert.GetRSAPublicKey();
                if (publicKey == null || !publicKey.ExportParameters(false).Modulus.SequenceEqual(key.ExportParameters(false).Modulus))
                    return "La llave no corresponde al certificado";
            }
            catch (CryptographicException e)
            {
                return "Certificado o llave inválidos: " + e.Message;
            }
            return uuids.Length == 0 ? "No hay UUIDs que cancelar" : null;
        }

        // Cancels each UUID stamped here (by that RFC, when one is given) and still in force.
        static List<(string Uuid, string Estatus, string Mensaje)> Cancel(string[] uuids, string rfc)
        {
            var folios = new List<(string, string, string)>();
            foreach (string uuid in uuids)
            {
                if (!Stamps.TryGetValue(uuid, out var stamp) || (rfc != null && !stamp.Rfc.Equals(rfc, StringComparison.OrdinalIgnoreCase)))
                    folios.Add((uuid, "205", "No encontrado"));
                else if (stamp.Cancelled)
                    folios.Add((uuid, "202", "Previamente cancelado"));
                else
                {
                    Stamps[uuid] = (stamp.Rfc, true);
                    folios.Add((uuid, "201", "Cancelado correctamente"));
                }
            }
            return folios;
        }
    }
}
