/*
 * Offers SOAP web methods for issuing licenses. IssueLicense looks up a non-retired license type
 * by name, builds a License from it, and fills in the customer data and the caller's identity. It
 * then stores the underlying IssuedLicense row and returns the PAK string. Each call opens its own
 * data context on the App_Data database file, and replies are wrapped in Result, whose text
 * payload is UTF-8 bytes.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;

namespace LicenseServer
{
    /// <summary>
    /// Licensing services for product distributors.
    /// </summary>
    [WebService(Namespace = "https://services.jalremex.com/", Description="Licensing services for distributors of Jalremex products.")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
   [System.ComponentModel.ToolboxItem(false)]
    public class LicenseService : System.Web.Services.WebService
    {
        [WebMethod(Description = "Simple test to see if the service is available.")]
        public Result Ping()
        {
            return new Result(true, "No need to shut 'er down, Clancy, she isn't pumping mud.");
        }

        [WebMethod(Description = "Issue a new customer license.")]
        public Result IssueLicense(
            string LicenseType,
            string CustomerName,
            string CustomerCity,
            string CustomerCountry,
            string CustomerZip,
            string Reseller)
        {
            string strDBPath = Server.MapPath("App_Data/LicenseServerDatabase.mdf");
            LicenseServerDatabaseDataContext db = new LicenseServerDatabaseDataContext(strDBPath);

            var query = from l in db.LicenseTypes
                        where l.LicenseTypeName == LicenseType && !l.Retired
                        select l;

            // Any and First each send a query; if several non-retired types share the name, First
            // takes whichever row the database returns first, since there is no ordering.
            if (!query.Any())
                return new Result(false, "No such license type.");

            LicenseType ltTemplate = query.First();

            License license = new License(ltTemplate);
            
            // Requestor comes from the authenticated caller, not from a parameter.
            license.Requestor = User.Identity.Name;
            license.CustomerName = CustomerName;
            license.CustomerCity = CustomerCity;
            license.CustomerCountry = CustomerCountry;
            license.CustomerZip = CustomerZip;
            license.Reseller = Reseller;

            // The insert is submitted before LicensePAK is read, so database-generated values such
            // as the identity LicenseSerial are already synced back onto the row. The second
            // SubmitChanges writes any later changes to tracked entities and sends no update if
            // there are none.
            db.IssuedLicenses.InsertOnSubmit(license.Storage);
            db.SubmitChanges();

            string strPAK = license.LicensePAK;
            db.SubmitChanges();

            return new Result(true, strPAK);
        }

        [WebMethod(Description = "Return a list of currently-issuable license types.")]
        public string[] ValidLicenseTypes()
        {
            // Returns only the names of non-retired types, in whatever order the database yields
            // them.
            string strDBPath = Server.MapPath("App_Data/LicenseServerDatabase.mdf");
            LicenseServerDatabaseDataContext db = new LicenseServerDatabaseDataContext(strDBPath);

            var qQuery = from l in db.LicenseTypes
                         where l.Retired == false
                         select l.LicenseTypeName;

            return qQuery.ToArray();
        }


        /// <summary>
        /// The parameterless constructor and public fields let the web service serializer build and
        /// write this type; string data is stored as UTF-8 bytes, so callers decode Data as UTF-8
        /// to read the message or PAK.
        /// </summary>
        public class Result
        {
            public bool Status;
            public byte[] Data;

            public Result() { }
            public Result(bool Status, byte[] Data)
            {
                this.Status = Status;
                this.Data = Data;
            }

            public Result(bool Status, string Data)
            {
                this.Status = Status;
                this.Data = Encoding.UTF8.GetBytes(Data);
            }
        }
    }
}
