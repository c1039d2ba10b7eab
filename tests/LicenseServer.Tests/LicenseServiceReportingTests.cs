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
            var count = m_server.Call("LicenseServiceReporting", "GetIssuedLicenseCounts", ServerFixture.Distributor).Elements().Single();
            Assert.Equal("Internal use only.", (string)count.Element(count.Name.Namespace + "Type"));
            Assert.Equal(0, (int)count.Element(count.Name.Namespace + "Count"));
        }
    }
}
