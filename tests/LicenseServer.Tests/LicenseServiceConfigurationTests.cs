/*
 * Runs configuration web service checks against the shared server: a wrong password gets 401, the
 * distributor is refused as a non-administrator, the database is created only once, and license
 * types follow rules for registering, adding tokens and retiring. Every class in the "Server"
 * collection uses the same server and database, so each test registers types under its own name to
 * keep its results apart from the others.
 */
using System.Net;
using Xunit;

namespace LicenseServer.Tests
{
    /// <summary>
    /// Joining the "Server" collection gives this class the one ServerFixture shared with the other
    /// test classes, and xUnit runs classes in one collection one after another, so they never hit
    /// the server at the same time.
    /// </summary>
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
            // Basic authentication answers a failed password with 401, and GetResponse turns any
            // non-success status into a WebException whose Response still carries that status.
            var ex = Assert.Throws<WebException>(() =>
                m_server.Call("LicenseServiceConfiguration", "CreateDatabase", "administrator:wrong"));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)ex.Response).StatusCode);
        }

        [Fact]
        public void DistributorIsNotAnAdministrator()
        {
            // The distributor gets past authentication, so the refusal comes back as the method's
            // result text rather than as an HTTP error.
            Assert.Equal("Internal use only.", m_server.Call("LicenseServiceConfiguration", "CreateDatabase", ServerFixture.Distributor).Value);
        }

        [Fact]
        public void CreateDatabaseCreatesItOnce()
        {
            // FirstCreateDatabase returns the stored first answer, whichever test made the call,
            // so "Success" holds in any test order; Configure then sends a second CreateDatabase.
            Assert.Equal("Success", m_server.FirstCreateDatabase());
            Assert.Equal("Database already exists.", m_server.Configure("CreateDatabase"));
        }

        [Fact]
        public void RegisterLicenseTypeRefusesAnIssuableNameAndZeroDaysNeverExpire()
        {
            Assert.Equal("Success", m_server.RegisterLicenseType("Register", 0));
            Assert.Equal("License type already exists and is currently issuable.", m_server.RegisterLicenseType("Register", 30));
            // ExpiryDays 0 shows as "None" after the 20-column "#Termination:" label in the issued
            // PAK.
            Assert.Contains(string.Format("{0,-20}{1}", "#Termination:", "None"), m_server.IssueLicense("Register").Item2);
        }

        [Fact]
        public void AddLicenseTokenOnlyToAnIssuableTypeNotInIssue()
        {
            m_server.RegisterLicenseType("Token", 30);
            Assert.Equal("Success", m_server.Configure("AddLicenseToken", "LicenseType", "Token", "Field", "SEATS", "Value", "5"));
            Assert.Equal("License type does not exist or is not currently issuable.",
                m_server.Configure("AddLicenseToken", "LicenseType", "Unknown", "Field", "SEATS", "Value", "5"));
            // Issuing one license puts the type in issue, and after that it can no longer take
            // tokens.
            m_server.IssueLicense("Token");
            Assert.Equal("Cannot modify license types that are already in issue.",
                m_server.Configure("AddLicenseToken", "LicenseType", "Token", "Field", "USERS", "Value", "2"));
        }

        [Fact]
        public void RetireLicenseTypeStopsIssueAndFreesTheName()
        {
            m_server.RegisterLicenseType("Retire", 30);
            Assert.Equal("Success", m_server.Configure("RetireLicenseType", "LicenseType", "Retire"));
            Assert.Equal("License type does not exist or is not currently issuable.", m_server.Configure("RetireLicenseType", "LicenseType", "Retire"));
            // Once a type is retired it can't be issued, and its name can be registered again.
            Assert.Equal("No such license type.", m_server.IssueLicense("Retire").Item2);
            Assert.Equal("Success", m_server.RegisterLicenseType("Retire", 30));
        }
    }
}
