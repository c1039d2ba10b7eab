/*
 * Reports counts of issued licenses per license type, over all time or over the last week, to
 * members of an administrators role. Both methods open a data context on the App_Data database
 * file through GetDatabase, group IssuedLicenses by their LicenseType and return one LicenseCount
 * per group. Callers outside the role receive a single placeholder entry with count 0 instead of
 * an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace LicenseServer
{
    /// <summary>
    /// Internal reporting for our licensing services.
    /// </summary>
    [WebService(Namespace = "https://services.jalremex.com/", Description = "Jalremex-internal reporting for our licensing services.")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
   [System.ComponentModel.ToolboxItem(false)]
    public class LicenseServiceReporting : System.Web.Services.WebService
    {
        /// <summary>
        /// Role membership of the current authenticated user decides access for both reports.
        /// </summary>
        private bool InternalUser
        {
            get { return User.IsInRole("Jalremex License Server Administrators"); }
        }

        private LicenseServerDatabaseDataContext GetDatabase()
        {
            string strDBPath = Server.MapPath("App_Data/LicenseServerDatabase.mdf");
            return new LicenseServerDatabaseDataContext(strDBPath);
        }

        [WebMethod(Description = "Get historical license statistics")]
        public LicenseCount[] GetIssuedLicenseCounts()
        {
            List<LicenseCount> lsResult = new List<LicenseCount>();

            if (InternalUser)
            {
                LicenseServerDatabaseDataContext db = GetDatabase();

                // Grouping by the LicenseType reference gives one group per type that has at least
                // one license; types with none are absent from the result.
                var qCounts = from l in db.IssuedLicenses
                              group l by l.LicenseType;

                foreach (var q in qCounts)
                    lsResult.Add(new LicenseCount(q.Key.LicenseTypeName, q.Count()));
            }
            else
                lsResult.Add(new LicenseCount("Internal use only.", 0));

            return lsResult.ToArray();
        }

        [WebMethod(Description = "Get weekly license statistics")]
        public LicenseCount[] GetIssuedLicenseCountsForWeek()
        {
            List<LicenseCount> lsResult = new List<LicenseCount>();

            if (InternalUser)
            {
                LicenseServerDatabaseDataContext db = GetDatabase();
                // Today is local midnight, so the window starts at midnight seven days earlier;
                // whenever it runs on a given day, it covers the seven previous full days plus
                // today so far.
                DateTime dtStart = System.DateTime.Today.AddDays(-7);
                var qCounts = from l in db.IssuedLicenses
                              where l.IssueDate >= dtStart
                              group l by l.LicenseType;

                foreach (var q in qCounts)
                    lsResult.Add(new LicenseCount(q.Key.LicenseTypeName, q.Count()));
            }
            else
                lsResult.Add(new LicenseCount("Internal use only.", 0));
            return lsResult.ToArray();
        }

        /// <summary>
        /// The parameterless constructor and public fields let the web service serializer write
        /// each row.
        /// </summary>
        public class LicenseCount
        {
            public string Type;
            public int Count;

            public LicenseCount() { }

            public LicenseCount(string Type, int Count)
            {
                this.Type = Type;
                this.Count = Count;
            }

        }
    }
}
