/*
 * Checks the reporting service's counts of issued licenses per type. The distributor gets one
 * placeholder entry instead of counts, and the administrator gets one entry per type. Each theory
 * case prefixes its type names with the method name, so that the counts don't mix with types that
 * other tests made in the shared database.
 */
using System.Linq;
using Xunit;

namespace LicenseServer.Tests
{
    [Collection("Server")]
    public class LicenseServiceReportingTests
    {
        private readonly ServerFixture m_server;

        public LicenseServiceReportingTests(ServerFixture server)
        {
            m_server = server;
        }

        [Fact]
        public void DistributorGetsNoCounts()
        {
            // Single() requires exactly one entry: a placeholder whose Type holds the refusal text
            // and whose Count is 0.
            var count = m_server.Call("LicenseServiceReporting", "GetIssuedLicenseCounts", ServerFixture.Distributor).Elements().Single();
            Assert.Equal("Internal use only.", (string)count.Element(count.Name.Namespace + "Type"));
            Assert.Equal(0, (int)count.Element(count.Name.Namespace + "Count"));
        }

        [Theory]
        [InlineData("GetIssuedLicenseCounts")]
        [InlineData("GetIssuedLicenseCountsForWeek")]
        public void CountsLicensesPerType(string Method)
        {
            m_server.RegisterLicenseType(Method + " A", 30);
            m_server.RegisterLicenseType(Method + " B", 30);
            m_server.IssueLicense(Method + " A");
            m_server.IssueLicense(Method + " A");
            m_server.IssueLicense(Method + " B");

            // Type and Count are children in the result's own namespace; e.g. two issues of "… A"
            // and one of "… B" give the map { A: 2, B: 1 }.
            var counts = m_server.Call("LicenseServiceReporting", Method, ServerFixture.Administrator).Elements()
                .ToDictionary(c => (string)c.Element(c.Name.Namespace + "Type"), c => (int)c.Element(c.Name.Namespace + "Count"));
            Assert.Equal(2, counts[Method + " A"]);
            Assert.Equal(1, counts[Method + " B"]);
        }
    }
}
