using System;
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

        [Fact]
        public void PingAnswersThatTheServiceIsAvailable()
        {
            var result = m_server.Call("LicenseService", "Ping");
            Assert.Equal("true", (string)result.Element(result.Name.Namespace + "Status"));
            Assert.Equal("No need to shut 'er down, Clancy, she isn't pumping mud.",
                Encoding.UTF8.GetString(Convert.FromBase64String((string)result.Element(result.Name.Namespace + "Data"))));
        }
    }
}
