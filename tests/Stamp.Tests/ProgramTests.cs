/*
 * Runs each program's exe under mono against a stub PAC server and checks its console text and the
 * files it writes. Work finds the built exe, copies it into a new temp folder and points one
 * appSettings key at the stub; Stamp and Cancel write the input files and hand off to Run. The
 * static Port and Csd are built once for the class and shared by every test, while each test gets
 * its own folder so no files collide. Program "002" reports some results in a different shape, so
 * several tests branch on it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Stamp.Tests
{
    // Runs each program's exe under mono, as a user would, in a folder of its own with an
    // .exe.config whose key for the service under test points at the PAC stand-in (stubs/PacStub);
    // the other key keeps its real address, so a run that took the wrong one fails.
    public class ProgramTests
    {
        /// <summary>
        /// Used as the certificate's CN and as the Emisor Rfc of every invoice, and passed
        /// lowercased to cancellations.
        /// </summary>
        const string Rfc = "AAA010101AAA";
        /// <summary>
        /// Both encrypts csd.key and is passed back as its password; tests pass "otra" to make the
        /// key unreadable.
        /// </summary>
        const string PassKey = "12345678a";
        /// <summary>
        /// Lets tests find the root's Addenda element, which must come back as the last child.
        /// </summary>
        static readonly XNamespace Cfdi = "http://www.sat.gob.mx/cfd/3";
        static readonly XNamespace Tfd = "http://www.sat.gob.mx/TimbreFiscalDigital";

        // Folder, exe name, and the appSettings keys of its T and P services.
        static readonly Dictionary<string, string[]> Programs = new Dictionary<string, string[]>
        {
            ["001"] = new[] { "001_StampElviNiadevcydenormx", "StampElviNia", "StampElviNia.dev.cydenor.mx.WSVelladorService", "StampElviNia.www.cydenor.mx.WSVelladorService" },
            ["002"] = new[] { "002_StampFenbeVel", "StampFenbeVel", "StampFenbeVel.pruebas.fenbevel.com.mx.TimbradoServiceService", "StampFenbeVel.www.fenbevel.com.mx.TimbradoServiceService" },
            ["003"] = new[] { "003_StampElviNia", "StampElviNia", "StampElviNia.dev33.cydenor.mx.WSVelladorService", "StampElviNia.v33.cydenor.mx.WSVelladorService" },
        };

        /// <summary>
        /// Static initializers run in textual order on first use, so the stub is already accepting
        /// connections before any test builds its config URL.
        /// </summary>
        static readonly int Port = StartPacStub();
        /// <summary>
        /// A single fresh certificate and key per run; every cancellation writes these same bytes.
        /// </summary>
        static readonly (byte[] Cer, byte[] Key) Csd = MakeCsd();

        /// <summary>
        /// Each program crossed with both services; Work maps "P" to key index 3 and any other
        /// value to index 2.
        /// </summary>
        public static TheoryData<string, string> Services => new TheoryData<string, string>
        {
            { "001", "T" }, { "001", "P" }, { "002", "T" }, { "002", "P" }, { "003", "T" }, { "003", "P" },
        };

        /// <summary>
        /// Tests that take only a program and always use service "T".
        /// </summary>
        public static TheoryData<string> All => new TheoryData<string> { "001", "002", "003" };

        [Theory, MemberData(nameof(Services))]
        public void Stamps(string program, string servicio)
        {
            // Each run works in its own temp folder, so state left by another test cannot affect
            // it.
            string dir = Work(program, servicio);
            string output = Stamp(program, servicio, dir, Invoice());

            Assert.Contains("0080 CFDI Timbrado", output);
            // Both factura.xml.out and the rewritten factura.xml must carry the same timbre UUID.
            Assert.Equal(Uuid(Path.Combine(dir, "factura.xml.out")), Uuid(Path.Combine(dir, "factura.xml")));
        }

        [Theory, MemberData(nameof(Services))]
        public void Cancels(string program, string servicio)
        {
            string dir = Work(program, servicio);
            // Stamping first gives the stub a UUID it knows, so the cancel can succeed.
            Stamp(program, servicio, dir, Invoice());
            string uuid = Uuid(Path.Combine(dir, "factura.xml"));

            string output = Cancel(program, servicio, dir, PassKey, uuid);

            Assert.Contains("0080 CFDIs Cancelados", output);
            Assert.Contains(uuid, File.ReadAllText(Path.Combine(dir, "cancela.ini.out")));
            // The folios file holds one "uuid|code|message" line per cancelled folio, ending in a
            // newline.
            Assert.Equal(uuid + "|201|Cancelado correctamente\n", File.ReadAllText(Path.Combine(dir, "cancela.ini.folios")));
        }

        [Theory, MemberData(nameof(All))]
        public void RejectsBadArguments(string program)
        {
            string dir = Work(program, "T");

            // With no arguments, the count is shown, and AssertRejected checks that the usage text
            // follows.
            AssertRejected("0000 [ERROR] Número de argumentos inválido: 0", Run(program, dir));
            // A lowercase "x" is echoed as "X", so the program uppercases the service and action
            // letters before checking them.
            AssertRejected("0001 [ERROR] Tipo de servicio inválido: X", Run(program, dir, "usuario", "contraseña", "factura.xml", "x", "T"));
            AssertRejected("0002 [ERROR] Tipo de acción inválida: X", Run(program, dir, "usuario", "contraseña", "factura.xml", "T", "x"));
            // Cancellation given only six arguments must be refused before any work starts.
            AssertRejected("0003 [ERROR] En cancelación son necesarios todos los parámetros.", Run(program, dir, "usuario", "contraseña", "cancela.ini", "t", "c", "csd.cer"));
        }

        [Theory, MemberData(nameof(All))]
        public void TakesTheAddendaOffBeforeSendingAndPutsItBack(string program)
        {
            string dir = Work(program, "T");
            string invoice = Invoice("\n  <cfdi:Addenda><extra>dato</extra></cfdi:Addenda>");

            Stamp(program, "T", dir, invoice);

            // factura_original.xml keeps the input byte for byte, Addenda included.
            Assert.Equal(invoice, File.ReadAllText(Path.Combine(dir, "factura_original.xml")));
            XElement sent = XDocument.Load(Path.Combine(dir, "factura.xml.out")).Root;
            // The stamped copy in factura.xml.out must have no Addenda.
            Assert.Null(sent.Element(Cfdi + "Addenda"));
            XElement stamped = XDocument.Load(Path.Combine(dir, "factura.xml")).Root;
            Assert.Equal(Cfdi + "Addenda", stamped.Elements().Last().Name);
            Assert.Equal(Uuid(Path.Combine(dir, "factura.xml.out")), Uuid(Path.Combine(dir, "factura.xml")));
        }

        [Theory, MemberData(nameof(All))]
        public void KeepsTheAddendaWhenAStampFailsAndIsRetried(string program)
        {
            string dir = Work(program, "T");
            string invoice = Invoice("\n  <cfdi:Addenda><extra>dato</extra></cfdi:Addenda>");
            // A wrong password makes the stamp fail, and factura.xml must stay exactly as written.
            Stamp(program, "T", dir, invoice, "otra");
            Assert.Equal(invoice, File.ReadAllText(Path.Combine(dir, "factura.xml")));

            // Calls Run directly, because Stamp would overwrite factura.xml and hide whether the
            // failed run left it intact.
            Run(program, dir, "usuario", "contraseña", "factura.xml", "T", "T");

            // After the retry, the original still holds the Addenda rather than a stripped copy.
            Assert.Equal(invoice, File.ReadAllText(Path.Combine(dir, "factura_original.xml")));
            Assert.Equal(Cfdi + "Addenda", XDocument.Load(Path.Combine(dir, "factura.xml")).Root.Elements().Last().Name);
        }

        [Theory, MemberData(nameof(All))]
        public void RefusesAWrongAccount(string program)
        {
            string dir = Work(program, "T");

            // "otra" does not match the "usuario:contraseña" credentials given to the stub.
            string output = Stamp(program, "T", dir, Invoice(), "otra");

            // Program "002" reports the refusal as a stamping error and writes the message to the
            // .out file; the others stop at code 0045.
            if (program == "002")
            {
                Assert.Contains("0070 Error al timbrar: 300 - Usuario o contraseña inválidos", output);
                Assert.Equal("300 - Usuario o contraseña inválidos", File.ReadAllText(Path.Combine(dir, "factura.xml.out")));
            }
            else
                Assert.Contains("0045", output);
            // No branch may reach the success message.
            Assert.DoesNotContain("0080", output);
        }

        [Theory, MemberData(nameof(All))]
        public void RefusesACfdiStampedBefore(string program)
        {
            string dir = Work(program, "T");
            // A complement with a timbre already present, using a random UUID.
            string invoice = Invoice("\n  <cfdi:Complemento><tfd:TimbreFiscalDigital xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" UUID=\"" + Guid.NewGuid() + "\" /></cfdi:Complemento>");

            string output = Stamp(program, "T", dir, invoice);

            Assert.Contains("0070 Error al timbrar: 307", output);
            string result = File.ReadAllText(Path.Combine(dir, "factura.xml.out"));
            // For "002" the .out holds content containing the timbre; the others write only the
            // error text.
            if (program == "002")
                Assert.Contains("TimbreFiscalDigital", result);
            else
                Assert.Equal("307 El CFDI contiene un timbre previo", result);
        }

        [Theory, MemberData(nameof(All))]
        public void ChecksTheCancellationFilesBeforeCallingTheService(string program)
        {
            string dir = Work(program, "T");
            WriteCancellation(dir, Guid.NewGuid().ToString());
            // The section header is lowercase "[uuid]", which the programs must reject as an
            // invalid ini.
            File.WriteAllText(Path.Combine(dir, "sin.ini"), "[uuid]\n" + Guid.NewGuid() + "\n");

            string invalid = Run(program, dir, "usuario", "contraseña", "sin.ini", "T", "C", "csd.cer", "csd.key", PassKey, Rfc);
            string noCer = Run(program, dir, "usuario", "contraseña", "cancela.ini", "T", "C", "falta.cer", "csd.key", PassKey, Rfc);
            string noKey = Run(program, dir, "usuario", "contraseña", "cancela.ini", "T", "C", "csd.cer", "falta.key", PassKey, Rfc);

            Assert.Contains("0035 Archivo ini inválido", invalid);
            Assert.Contains("0036 No existe el archivo falta.cer", noCer);
            Assert.Contains("0037 No existe el archivo falta.key", noKey);
            // None of the three runs may print 0050.
            Assert.DoesNotContain("0050", invalid + noCer + noKey);
        }

        [Theory, MemberData(nameof(All))]
        public void ReportsARefusedCancellation(string program)
        {
            string dir = Work(program, "T");

            // A wrong key password makes the cancellation fail.
            string output = Cancel(program, "T", dir, "otra", Guid.NewGuid().ToString());

            Assert.Contains("0070 Error al cancelar: ERROR: ", output);
            Assert.StartsWith("ERROR: ", File.ReadAllText(Path.Combine(dir, "cancela.ini.out")));
            // A failed cancellation writes no folios file at all.
            Assert.False(File.Exists(Path.Combine(dir, "cancela.ini.folios")));
        }

        [Theory, MemberData(nameof(All))]
        public void WritesEachUuidsResultToFolios(string program)
        {
            string dir = Work(program, "T");
            Stamp(program, "T", dir, Invoice());
            string uuid = Uuid(Path.Combine(dir, "factura.xml"));
            // A fresh uppercase GUID that the stub has never stamped.
            string unknown = Guid.NewGuid().ToString().ToUpperInvariant();
            Cancel(program, "T", dir, PassKey, uuid);

            // The second cancel of the same UUID yields 202, and the unknown one yields 205.
            Cancel(program, "T", dir, PassKey, uuid, unknown);

            string folios = File.ReadAllText(Path.Combine(dir, "cancela.ini.folios"));
            // For "002", the .out holds one combined message and folios lists only the known UUID.
            if (program == "002")
            {
                Assert.Equal("1201 - Previamente cancelado: " + uuid + ";No encontrado: " + unknown, File.ReadAllText(Path.Combine(dir, "cancela.ini.out")));
                Assert.Equal(uuid + "|202|Previamente cancelado\n", folios);
            }
            else
                Assert.Equal(uuid + "|202|Previamente cancelado\n" + unknown + "|205|No encontrado\n", folios);
        }

        static void AssertRejected(string error, string output)
        {
            // The error line must be followed directly by the usage text, and 0010 must never
            // appear.
            Assert.StartsWith(error + "\nuso: ", output);
            Assert.DoesNotContain("0010", output);
        }

        /// <summary>
        /// The extra text is inserted after Receptor and before the closing tag; the default empty
        /// string gives a plain invoice.
        /// </summary>
        static string Invoice(string extra = "")
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\" Sello=\"c2VsbG8=\" Total=\"100.00\">\n"
                + "  <cfdi:Emisor Rfc=\"" + Rfc + "\" Nombre=\"Emisor\" />\n  <cfdi:Receptor Rfc=\"XAXX010101000\" />" + extra + "\n</cfdi:Comprobante>\n";
        }

        static string Uuid(string file)
        {
            // Single throws unless there is exactly one timbre, so a missing or doubled stamp
            // fails the test.
            return XDocument.Load(file).Descendants(Tfd + "TimbreFiscalDigital").Single().Attribute("UUID").Value;
        }

        static string Stamp(string program, string servicio, string dir, string invoice, string password = "contraseña")
        {
            // Overwrites factura.xml on every call, so a retry must go through Run instead.
            File.WriteAllText(Path.Combine(dir, "factura.xml"), invoice);
            return Run(program, dir, "usuario", password, "factura.xml", servicio, "T");
        }

        static string Cancel(string program, string servicio, string dir, string passKey, params string[] uuids)
        {
            WriteCancellation(dir, uuids);
            // The RFC is passed in lowercase, so a program that compared it case-sensitively would
            // fail.
            return Run(program, dir, "usuario", "contraseña", "cancela.ini", servicio, "C", "csd.cer", "csd.key", passKey, Rfc.ToLowerInvariant());
        }

        static void WriteCancellation(string dir, params string[] uuids)
        {
            // Writes a "[UUID]" header, then one UUID per line.
            File.WriteAllText(Path.Combine(dir, "cancela.ini"), "[UUID]\n" + string.Join("\n", uuids) + "\n");
            File.WriteAllBytes(Path.Combine(dir, "csd.cer"), Csd.Cer);
            File.WriteAllBytes(Path.Combine(dir, "csd.key"), Csd.Key);
        }

        static string Work(string program, string servicio)
        {
            // The fields are folder, exe name, key for T, key for P.
            string[] p = Programs[program];
            string root = AppContext.BaseDirectory;
            // Walks up from the test output directory until the program's folder is found beside
            // it.
            while (!Directory.Exists(Path.Combine(root, p[0])))
                root = Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(root));
            // Takes the build configuration from the output path: for .../bin/Debug/net8.0 the
            // parent name is "Debug".
            string configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;
            string exe = Path.Combine(root, p[0], "bin", configuration, "net48", p[1] + ".exe");

            string dir = Directory.CreateTempSubdirectory("stamp").FullName;
            File.Copy(exe, Path.Combine(dir, p[1] + ".exe"));
            XDocument config = XDocument.Load(exe + ".config");
            // Single throws if the key is missing or repeated; the URL ends in /T or /P so the
            // stub can tell which service was called.
            config.Descendants("add").Single(e => (string)e.Attribute("key") == p[servicio == "P" ? 3 : 2])
                .SetAttributeValue("value", "http://127.0.0.1:" + Port + "/" + servicio);
            config.Save(Path.Combine(dir, p[1] + ".exe.config"));
            return dir;
        }

        static string Run(string program, string dir, params string[] args)
        {
            // Only stdout is captured, as UTF-8 text.
            ProcessStartInfo start = new ProcessStartInfo("mono") { WorkingDirectory = dir, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            // Keeps the accented words in messages readable when decoded as UTF-8.
            start.Environment["LANG"] = "C.UTF-8";
            start.ArgumentList.Add(Programs[program][1] + ".exe");
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using Process process = Process.Start(start);
            // Reading to the end before WaitForExit keeps a full output pipe from blocking the
            // child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        static int StartPacStub()
        {
            // Binding port 0 makes the OS pick a free port; the listener is stopped so the stub
            // can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(() => PacStub.Program.Main(new[] { port.ToString(), "usuario:contraseña" })) { IsBackground = true }.Start();
            // Retries up to 100 times at 100 ms, about ten seconds, until a connection succeeds.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return port;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // Reached only when all 100 attempts failed to connect.
            throw new InvalidOperationException("PacStub did not start on port " + port);
        }

        // A self-signed certificate with its key as an encrypted PKCS#8 DER file, like a CSD's .key.
        static (byte[], byte[]) MakeCsd()
        {
            using RSA rsa = RSA.Create(2048);
            // The RFC is the subject CN of a 2048-bit RSA certificate signed with SHA-256.
            CertificateRequest request = new CertificateRequest("CN=" + Rfc, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            // Returns the certificate as DER and the key as PKCS#8 encrypted with AES-256-CBC,
            // SHA-256 and 2048 iterations under PassKey.
            return (cert.Export(X509ContentType.Cert), rsa.ExportEncryptedPkcs8PrivateKey(PassKey, new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA256, 2048)));
        }
    }
}
