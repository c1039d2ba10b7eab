/*
 * Tests the main license service through the shared server: Ping, the list of issuable types, the
 * Product Authorization Key that IssueLicense writes, and the JalremexMD5 checksum called
 * directly. Line and Date build the expected PAK lines, and the assertions look for each line
 * inside the decoded Data text.
 */
using System;
using System.Globalization;
using System.Text;
using Xunit;

namespace LicenseServer.Tests
{
    [Collection("Server")]
    public class LicenseServiceTests
    {
        private readonly ServerFixture m_server;

        public LicenseServiceTests(ServerFixture server)
        {
            m_server = server;
        }

        private static string Line(string Token, string Value)
        {
            // Indents by four spaces and pads the label to 20 columns between CRLFs; e.g. "#Type:"
            // (6 characters) gets 14 spaces before "Node-locked".
            return string.Format("\r\n    {0,-20}{1}\r\n", Token, Value);
        }

        private static string Date(int Days)
        {
            // The invariant culture keeps the month abbreviation in English whatever the machine's
            // locale, and ToUpper matches the upper-case months in the PAK; this only holds if the
            // server issued the license on the same day.
            return DateTime.Today.AddDays(Days).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture).ToUpper();
        }

        [Fact]
        public void PingAnswersThatTheServiceIsAvailable()
        {
            var result = m_server.Call("LicenseService", "Ping");
            // Status is compared as the text "true", and Data is base64 of UTF-8 text.
            Assert.Equal("true", (string)result.Element(result.Name.Namespace + "Status"));
            Assert.Equal("No need to shut 'er down, Clancy, she isn't pumping mud.",
                Encoding.UTF8.GetString(Convert.FromBase64String((string)result.Element(result.Name.Namespace + "Data"))));
        }

        [Fact]
        public void ValidLicenseTypesListsTheIssuableOnly()
        {
            m_server.RegisterLicenseType("Valid", 30);
            m_server.RegisterLicenseType("Retired", 30);
            m_server.Configure("RetireLicenseType", "LicenseType", "Retired");

            var types = m_server.Call("LicenseService", "ValidLicenseTypes");
            Assert.Contains(types.Elements(), e => e.Value == "Valid");
            Assert.DoesNotContain(types.Elements(), e => e.Value == "Retired");
        }

        [Fact]
        public void IssueLicenseWritesAPak()
        {
            m_server.RegisterLicenseType("Issue", 30);
            m_server.Configure("AddLicenseToken", "LicenseType", "Issue", "Field", "SEATS", "Value", "5");

            var pak = m_server.IssueLicense("Issue");
            Assert.True(pak.Item1);
            Assert.Contains("    Jalremex Product Authorization Key (PAK)\r\n", pak.Item2);
            Assert.Contains(Line("#Type:", "Node-locked"), pak.Item2);
            Assert.Contains(Line("#Product:", "Widget"), pak.Item2);
            Assert.Contains(Line("#Issued by:", "Jalremex"), pak.Item2);
            Assert.Contains(Line("#Created:", Date(0)), pak.Item2);
            Assert.Contains(Line("#Termination:", Date(30)), pak.Item2);
            Assert.Contains(Line("#Licenced to:", "Acme,Springfield,US,12345"), pak.Item2);
            Assert.Contains(Line("#Options:", "ALL"), pak.Item2);
            // The serial number changes with each issue, so only its 4-4-6 digit layout is
            // checked.
            Assert.Matches(@"\r\n    #Value:             #SERIAL_NUMBER \d{4}-\d{4}-\d{6}\r\n", pak.Item2);
            Assert.Contains(Line("#Value:", "#DISTRIBUTOR Resell Inc"), pak.Item2);
            Assert.Contains(Line("#Value:", "SEATS 5"), pak.Item2);
            // The checksum is eight groups of four upper-case hex digits joined by hyphens.
            Assert.Matches(@"\r\n    #Checksum:          [0-9A-F]{4}(-[0-9A-F]{4}){7}\r\n", pak.Item2);

            // An unknown type gives Status false and a message instead of a PAK.
            Assert.Equal(Tuple.Create(false, "No such license type."), m_server.IssueLicense("Unknown"));
        }

        [Fact]
        public void JalremexMD5SwapsTheBytesOfTheSaltedHashInPairs()
        {
            // MD5 of the two ASCII sentences and "Acme" in UTF-16LE, worked out apart from the code.
            Assert.Equal("16B6-7D6B-073C-08EC-54C2-2640-67A3-0708", new JalremexMD5().ComputeJalremexMD5("Acme"));
        }
    }
}
