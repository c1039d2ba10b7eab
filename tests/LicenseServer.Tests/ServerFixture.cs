/*
 * Starts one server for the test collection. It copies the built bin files, the .asmx files and
 * Web.config from src into a new temporary folder, runs start.sh on free ports and waits until
 * Ping answers. Tests then talk to it through Call, which posts SOAP envelopes; Configure,
 * RegisterLicenseType and IssueLicense wrap Call with fixed arguments, and Configure first makes
 * sure CreateDatabase has run once. Dispose stops the server and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace LicenseServer.Tests
{
    /// <summary>
    /// Serves a copy of the built web root with start.sh on free ports, for all test classes.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        // The users of Web.config, for Stubs.BasicAuthenticationModule.
        public const string Administrator = "administrator:administrator-password";
        public const string Distributor = "distributor:distributor-password";

        /// <summary>
        /// A new GUID names the folder, so each fixture gets its own copy of the web root and its
        /// own App_Data.
        /// </summary>
        private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "LicenseServer.Tests." + Guid.NewGuid().ToString("N"));
        private readonly Process m_process;
        private readonly int m_nPort = FreePort();

        public ServerFixture()
        {
            string strProject = AppDomain.CurrentDomain.BaseDirectory;
            // This climbs one folder at a time from the test output folder until it finds
            // start.sh; the trailing separator is trimmed because GetDirectoryName of a path
            // ending in one returns that same folder instead of its parent.
            while (!File.Exists(Path.Combine(strProject, "start.sh")))
                strProject = Path.GetDirectoryName(strProject.TrimEnd(Path.DirectorySeparatorChar));
            string strSource = Path.Combine(strProject, "src");

            Directory.CreateDirectory(Path.Combine(m_strRoot, "bin"));
            Directory.CreateDirectory(Path.Combine(m_strRoot, "App_Data"));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strSource, "bin")))
                File.Copy(strFile, Path.Combine(m_strRoot, "bin", Path.GetFileName(strFile)));
            foreach (string strFile in Directory.GetFiles(strSource, "*.asmx").Concat(new[] { Path.Combine(strSource, "Web.config") }))
                File.Copy(strFile, Path.Combine(m_strRoot, Path.GetFileName(strFile)));

            // start.sh gets the web root and the HTTP port, and a second free port goes to it
            // through FCGIPORT.
            ProcessStartInfo psi = new ProcessStartInfo("bash", string.Format("start.sh \"{0}\" {1}", m_strRoot, m_nPort));
            psi.WorkingDirectory = strProject;
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["FCGIPORT"] = FreePort().ToString();
            m_process = Process.Start(psi);

            // Ping is retried every 500 ms; the exception filter lets the WebException escape once
            // two minutes have passed or start.sh has exited, so the constructor fails instead of
            // waiting forever.
            for (DateTime dtEnd = DateTime.Now.AddMinutes(2); ; Thread.Sleep(500))
            {
                try
                {
                    Call("LicenseService", "Ping");
                    break;
                }
                catch (WebException) when (DateTime.Now < dtEnd && !m_process.HasExited) { }
            }
        }

        /// <summary>
        /// Creates the database on the first call, as the administrator, and returns the answer of
        /// that first CreateDatabase.
        /// </summary>
        public string FirstCreateDatabase()
        {
            // The first answer is kept, and later calls return it without calling the server
            // again; if Call throws, nothing is kept and the next call tries again.
            if (m_strFirstCreateDatabase == null)
                m_strFirstCreateDatabase = Call("LicenseServiceConfiguration", "CreateDatabase", Administrator).Value;
            return m_strFirstCreateDatabase;
        }
        private string m_strFirstCreateDatabase;

        public string Configure(string Method, params string[] Arguments)
        {
            FirstCreateDatabase();
            return Call("LicenseServiceConfiguration", Method, Administrator, Arguments).Value;
        }

        public string RegisterLicenseType(string LicenseType, int ExpiryDays)
        {
            // These fixed Product, Type, Options and Issuer values are the ones the PAK assertions
            // look for.
            return Configure("RegisterLicenseType", "LicenseType", LicenseType, "Product", "Widget", "Type", "Node-locked",
                "Options", "ALL", "Issuer", "Jalremex", "ExpiryDays", ExpiryDays.ToString());
        }

        /// <summary>
        /// Issues a license as the distributor; returns its Status and its Data as text.
        /// </summary>
        public Tuple<bool, string> IssueLicense(string LicenseType)
        {
            // The customer fields come back joined by commas in the "#Licenced to:" line, and
            // Reseller comes back as the #DISTRIBUTOR value.
            XElement result = Call("LicenseService", "IssueLicense", Distributor, "LicenseType", LicenseType,
                "CustomerName", "Acme", "CustomerCity", "Springfield", "CustomerCountry", "US", "CustomerZip", "12345", "Reseller", "Resell Inc");
            return Tuple.Create((bool)result.Element(result.Name.Namespace + "Status"),
                Encoding.UTF8.GetString(Convert.FromBase64String((string)result.Element(result.Name.Namespace + "Data"))));
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick an unused port; the listener is stopped at once so that
            // the server can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return nPort;
        }

        /// <summary>
        /// Posts a SOAP 1.1 call to a web method, with HTTP Basic credentials ("user:password") if
        /// given, and returns its result element. Arguments come in name, value pairs.
        /// </summary>
        public XElement Call(string Service, string Method, string Credentials = null, params string[] Arguments)
        {
            // The configuration service uses its own namespace; the same namespace names the
            // argument elements, the result element looked up below and, followed directly by the
            // method name, the SOAPAction.
            XNamespace ns = Service == "LicenseServiceConfiguration" ? "https://service.jalremex.example/" : "https://services.jalremex.com/";
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XElement call = new XElement(ns + Method);
            // Arguments are read as name, value pairs; an odd count throws
            // IndexOutOfRangeException on the last name.
            for (int i = 0; i < Arguments.Length; i += 2)
                call.Add(new XElement(ns + Arguments[i], Arguments[i + 1]));
            byte[] arrBody = Encoding.UTF8.GetBytes(new XElement(soap + "Envelope", new XElement(soap + "Body", call)).ToString());

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://127.0.0.1:{0}/{1}.asmx", m_nPort, Service));
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers["SOAPAction"] = "\"" + ns.NamespaceName + Method + "\"";
            if (Credentials != null)
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Credentials));
            using (Stream stream = request.GetRequestStream())
                stream.Write(arrBody, 0, arrBody.Length);
            // A non-success status makes GetResponse throw WebException, which the Ping loop and
            // the 401 test depend on; Single() throws unless exactly one Method + "Result" element
            // is present.
            using (WebResponse response = request.GetResponse())
                return XDocument.Load(response.GetResponseStream()).Descendants(ns + (Method + "Result")).Single();
        }

        public void Dispose()
        {
            // start.sh stops both servers on TERM; Process.Kill would send KILL, which it never sees.
            Process.Start("kill", "-TERM " + m_process.Id).WaitForExit();
            // Waits up to ten seconds for start.sh to finish and then deletes the folder, whether
            // or not it has finished.
            m_process.WaitForExit(10000);
            Directory.Delete(m_strRoot, true);
        }
    }

    /// <summary>
    /// This ties the name "Server" to ServerFixture: xUnit builds one fixture for all classes in
    /// that collection, passes it to each constructor and disposes it after the last test.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
