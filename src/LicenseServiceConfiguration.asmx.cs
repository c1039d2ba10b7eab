/*
 * An ASP.NET web service exposes administrative methods that manage the license server's database
 * through LINQ to SQL. Each web method first checks the caller's role, then opens a new data
 * context on the database file under App_Data. It makes one change, submits it, and queries again
 * to confirm it, returning a status string instead of throwing. The database must be created
 * before the other methods can work. A license type must exist and be unretired before it can be
 * retired or given tokens, and tokens can only be added while no licenses of that type have been
 * issued.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Linq;
using System.Linq.Expressions;

namespace LicenseServer
{
    /// <summary>
    /// Jalremex-internal configuration methods for the licensing service.
    /// </summary>
    [WebService(Namespace = "https://service.jalremex.example/",
                Description = "Jalremex-internal configuration methods for the licensing service.")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class LicenseServiceConfiguration : System.Web.Services.WebService
    {
        /// <summary>
        /// Every web method tests this first and returns "Internal use only." when the
        /// authenticated user is not in the administrators role.
        /// </summary>
        private bool InternalUser
        {
            get { return User.IsInRole("Jalremex License Server Administrators"); }
        }

        /// <summary>
        /// A new data context is built on each call from the file path that Server.MapPath resolves
        /// for the current request.
        /// </summary>
        private LicenseServerDatabaseDataContext GetDatabase()
        {
            String path = Server.MapPath(@"App_Data/LicenseServerDatabase.mdf");
            return new LicenseServerDatabaseDataContext(path);
        }

        [WebMethod(
            Description="Create a blank database if it doesn't already exist."
        )]
        public string CreateDatabase()
        {
            if (!InternalUser)
            {
                return "Internal use only.";
            }
            LicenseServerDatabaseDataContext db = GetDatabase();
            // Returning early here leaves an existing database untouched instead of recreating it.
            if (db.DatabaseExists())
            {
                return "Database already exists.";
            }
            db.CreateDatabase();
            // The result of CreateDatabase is judged only by checking again that the database now
            // exists.
            if (!db.DatabaseExists())
            {
                return "Failure";
            }
            return "Success";
        }

        [WebMethod(
            Description="Register a new license type."
        )]
        public string RegisterLicenseType(
            string LicenseType, 
            string Product,
            string Type,
            string Options,
            string Issuer,
            int ExpiryDays
        )
        {
            if (!InternalUser)
            {
                return "Internal use only.";
            }
            LicenseServerDatabaseDataContext db = GetDatabase();
            // Only unretired types count as duplicates, so a name whose earlier types were all
            // retired can be registered again.
            var query = db.LicenseTypes.Where(l => l.LicenseTypeName == LicenseType && !l.Retired);
            if (query.Any())
            {
                return "License type already exists and is currently issuable.";
            }
            LicenseType lt = new LicenseType();
            lt.LicenseTypeName = LicenseType;
            lt.Issuer = Issuer;
            lt.Options = Options;
            lt.Product = Product;
            lt.Type = Type;
            lt.Retired = false;
            // Values of zero or below leave ExpiryDays at its default, so 30 is stored but 0 or -5
            // are not.
            if (ExpiryDays > 0)
            {
                lt.ExpiryDays = ExpiryDays;
            }
            db.LicenseTypes.InsertOnSubmit(lt);
            db.SubmitChanges();
            // The query is run again after SubmitChanges so that success means the new row is
            // actually readable from the database.
            query = db.LicenseTypes.Where(l => l.LicenseTypeName == LicenseType && !l.Retired);
            if (!query.Any())
            {
                return "Failure";
            }
            return "Success";
        }

        [WebMethod(
            Description="Retires a license type to prevent further issue."
        )]
        public String RetireLicenseType(
            String LicenseType
        )
        {
            if (!InternalUser)
            {
                return "Internal use only.";
            }
            LicenseServerDatabaseDataContext db = GetDatabase();
            var query = db.LicenseTypes.Where(l => l.LicenseTypeName == LicenseType && !l.Retired);
            if (!query.Any())
            {
                return "License type does not exist or is not currently issuable.";
            }
            // If several unretired types share the name, only the first one returned is retired.
            LicenseType retired = query.First();
            retired.Retired = true;
            db.SubmitChanges();
            // The row's ID is captured so the check below targets that exact row and confirms that
            // its Retired flag was saved.
            int ID = retired.LicenseTypeID;
            query = db.LicenseTypes.Where(l => (l.LicenseTypeID == ID) && (l.Retired));
            if (!query.Any())
            {
                return "Failure";
            }
            return "Success";
        }

        [WebMethod(
            Description="Add a token to a license type, if not currently in issue."
        )]
        public string AddLicenseToken(
            string LicenseType,
            string Field,
            string Value
        )
        {
            if (!InternalUser)
            {
                return "Internal use only.";
            }
            LicenseServerDatabaseDataContext db = GetDatabase();
            var query = db.LicenseTypes.Where(l => l.LicenseTypeName == LicenseType && !l.Retired);
            if (!query.Any())
            {
                return "License type does not exist or is not currently issuable.";
            }
            LicenseType lt = query.First();
            // Any issued license of this type blocks the change, so a type's tokens are fixed once
            // issuing has begun.
            if (lt.IssuedLicenses.Count() > 0)
            {
                return "Cannot modify license types that are already in issue.";
            }
            LicenseField lf = new LicenseField();
            // Setting the association links the new field to this license type when the changes
            // are submitted.
            lf.LicenseType = lt;
            lf.FieldName = Field;
            lf.FieldValue = Value;
            db.LicenseFields.InsertOnSubmit(lf);
            db.SubmitChanges();
            // The check matches the type, field name and value, so it finds the row that was just
            // inserted.
            var lfquery = db.LicenseFields.Where(
                l => l.LicenseType == lt && l.FieldName == Field && l.FieldValue == Value
            );
            if (!lfquery.Any())
            {
                return "Failure";
            }
            return "Success";
        }
    }
}
