using System.Net;
using Xunit;

namespace LicenseServer.Tests
{
    [Collection("Server")]
    public class LicenseServiceConfigurationTests
    {
        private readonly ServerFixture m_server;

        public LicenseServiceConfigurationTests(ServerFixture server)
        {
            m_server = server;
        }

        [Fact]
        public void WrongPasswordIsRefusedWith401()
        {
            var ex = Assert.Throws<WebException>(() =>
                m_server.Call("LicenseServiceConfiguration", "CreateDatabase", "administrator:wrong"));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)ex.Response).StatusCode);
        }

        [Fact]
        public void DistributorIsNotAnAdministrator()
        {
            Assert.Equal("Internal use only.", m_server.Call("LicenseServiceConfiguration", "CreateDatabase", ServerFixture.Distributor).Value);
        }
    }
}
