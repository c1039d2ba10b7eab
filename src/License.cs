/*
 * Builds a software license record around an IssuedLicense and renders it as a plain-text Product
 * Authorization Key (PAK). The constructor fills in issue and expiry dates from the LicenseType,
 * and callers then set the customer fields through the properties. Reading LicensePAK formats
 * every field and pulls in two lazily filled caches: the value list and the checksum. The checksum
 * is an MD5-style hash over an uppercased string of the same fields, and it is stored back into
 * the IssuedLicense. Both caches are filled once, so all customer and reseller data must be set
 * before the PAK or checksum is first read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;

namespace LicenseServer
{
    public class License
    {
        /// <summary>
        /// Field labels shared by the hash input in ComputeChecksum and the PAK text. Changing any
        /// label changes every checksum produced from then on.
        /// </summary>
        private const string TOKEN_CREATED = "#Created:";
        private const string TOKEN_ISSUER = "#Issued by:";
        private const string TOKEN_LICENCED_TO = "#Licenced to:";
        private const string TOKEN_OPTIONS = "#Options:";
        private const string TOKEN_PRODUCT = "#Product:";
        private const string TOKEN_TERMINATION = "#Termination:";
        private const string TOKEN_TYPE = "#Type:";
        private const string TOKEN_VALUE = "#Value:";
        private const string TOKEN_CHECKSUM = "#Checksum:";

        /// <summary>
        /// Backing record for every property. Storage exposes it directly, so the cached Checksum
        /// written here is visible to whoever holds Storage.
        /// </summary>
        private IssuedLicense m_il;
        public IssuedLicense Storage
        {
            get { return m_il; }
        }
        /// <summary>
        /// Cache for the #Value entries. It is filled on the first read of Values and never rebuilt
        /// afterwards.
        /// </summary>
        private List<string> m_astrValues = new List<string>();
        public License(LicenseType licenseType)
        {
            m_il = new IssuedLicense();
            // The empty string is what the Checksum getter treats as "not yet computed". Leaving
            // it null would make its Length check throw.
            m_il.Checksum = "";
            m_il.LicenseType = licenseType;
            m_il.IssueDate = DateTime.Today;
            // A null ExpiryDays leaves ExpiryDate null, which Termination renders as "None". For
            // example, ExpiryDays 30 expires 30 days after today.
            if (licenseType.ExpiryDays != null)
                m_il.ExpiryDate = DateTime.Today.AddDays((double)licenseType.ExpiryDays);
        }

        #region Properties
        public string CustomerName
        {
            get { return m_il.CustomerName; }
            set { m_il.CustomerName = value; }
        }
        public string CustomerCity
        {
            get { return m_il.CustomerCity; }
            set { m_il.CustomerCity = value; }
        }
        public string CustomerCountry
        {
            get { return m_il.CustomerCountry; }
            set { m_il.CustomerCountry = value; }
        }
        public string CustomerZip
        {
            get { return m_il.CustomerZip; }
            set { m_il.CustomerZip = value; }
        }
        public string Reseller
        {
            get { return m_il.Reseller; }
            set { m_il.Reseller = value; }
        }
        public string Requestor
        {
            get { return m_il.Requestor; }
            set { m_il.Requestor = value; }
        }

        private string Created
        {
            // The date is formatted with invariant month names and uppercased, so day 5 of March
            // prints as 05-MAR followed by the four-digit year, whatever the server culture is.
            get { return m_il.IssueDate.ToString("dd-MMM-yyyy", DateTimeFormatInfo.InvariantInfo).ToUpper(); }
        }
        private string LicencedTo
        {
            // Fields are joined with commas and no spaces, and a null field becomes an empty slot.
            // This string is both hashed and printed.
            get { return string.Format("{0},{1},{2},{3}", CustomerName, CustomerCity, CustomerCountry, CustomerZip); }
        }
        private string Termination
        {
            get
            {
                if (m_il.ExpiryDate == null) return "None";
                return m_il.ExpiryDate.Value.ToString("dd-MMM-yyyy", DateTimeFormatInfo.InvariantInfo).ToUpper();
            }
        }

        #endregion

        private void AddValue(string strName, string strData)
        {
            // Joins the name and the data with a single space. The joined pair is what gets hashed
            // and printed.
            string strPair = string.Format("{0:-20} {1}", strName, strData);
            m_astrValues.Add(strPair);
        }

        private List<string> Values
        {
            get
            {
                // An empty list means the values have not been computed yet. ComputeValues always
                // adds at least the serial and distributor entries, so after the first read the
                // list is never empty and is never recomputed, even if Reseller changes later.
                if (!m_astrValues.Any())
                    ComputeValues();
                return m_astrValues;
            }
        }
        private void ComputeValues()
        {
            // For integer inputs, type ID 12 and serial 1234567 give "0012-0001-234567". The
            // second custom format splits the zero-padded serial around a literal hyphen.
            string strSerial = string.Format("{0:0000}-{1:0000-000000}", 
                m_il.LicenseTypeID, m_il.LicenseSerial);
            AddValue("#SERIAL_NUMBER", strSerial);
            AddValue("#DISTRIBUTOR", Reseller);
            // Type-specific fields follow the two fixed entries, in the order the LicenseFields
            // collection yields them.
            foreach (LicenseField lf in m_il.LicenseType.LicenseFields)
                AddValue(lf.FieldName, lf.FieldValue);
        }
        private string Checksum
        {
            get 
            { 
                // The checksum is computed once and persisted into the IssuedLicense. Later edits
                // to customer fields are not reflected in it.
                if (m_il.Checksum.Length == 0)
                    m_il.Checksum = ComputeChecksum();
                return m_il.Checksum;
            }
        }
        private string ComputeChecksum()
        {
            JalremexMD5 MD5 = new JalremexMD5();
            StringBuilder strHashString = new StringBuilder();
            // Hash input uses a fixed token order (licensed-to, issuer, options, product,
            // termination, created, type, then values), which differs from the display order in
            // the PAK. Reordering these appends changes the resulting checksum.
            strHashString.Append(TOKEN_LICENCED_TO); strHashString.Append(' '); strHashString.Append(LicencedTo); strHashString.Append(' ');
            strHashString.Append(TOKEN_ISSUER); strHashString.Append(' '); strHashString.Append(m_il.LicenseType.Issuer); strHashString.Append(' ');
            strHashString.Append(TOKEN_OPTIONS); strHashString.Append(' '); strHashString.Append(m_il.LicenseType.Options); strHashString.Append(' ');
            strHashString.Append(TOKEN_PRODUCT); strHashString.Append(' '); strHashString.Append(m_il.LicenseType.Product); strHashString.Append(' ');
            strHashString.Append(TOKEN_TERMINATION); strHashString.Append(' '); strHashString.Append(Termination); strHashString.Append(' ');
            strHashString.Append(TOKEN_CREATED); strHashString.Append(' '); strHashString.Append(Created); strHashString.Append(' ');
            strHashString.Append(TOKEN_TYPE); strHashString.Append(' '); strHashString.Append(m_il.LicenseType.Type);
            // Each value is space-separated after the type. Reading Values here can trigger
            // ComputeValues, so the value list is also frozen once a checksum exists.
            foreach (string strValue in Values)
            {
                strHashString.Append(' '); strHashString.Append(strValue);
            }
            // The whole string is uppercased before hashing, so differences in letter case in
            // customer or type fields do not change the checksum.
            return MD5.ComputeJalremexMD5(strHashString.ToString().ToUpper());
        }
        public string LicensePAK
        {
            get
            {
                // Each string added to this list becomes one CRLF-terminated line of the PAK
                // document.
                List<string> astrLine = new List<string>();

                String strPartOfLicence = string.Format("    part of a {0} software license. Possession, use, duplication  ", m_il.LicenseType.Issuer);
                String strUnlawfulUnlessLicenced = string.Format("    unlawful unless persuant to a valid software license from {0}.", m_il.LicenseType.Issuer);
                String strHeading = String.Format("    {0} Product Authorization Key (PAK)", m_il.LicenseType.Issuer);
                // Each label is left-aligned in a 20-character column after a four-space indent,
                // so the values line up in one column.
                String strType = String.Format("    {0,-20}{1}", TOKEN_TYPE, m_il.LicenseType.Type);
                String strProduct = String.Format("    {0,-20}{1}", TOKEN_PRODUCT, m_il.LicenseType.Product);
                String strIssuer = String.Format("    {0,-20}{1}", TOKEN_ISSUER, m_il.LicenseType.Issuer);
                String strCreated = String.Format("    {0,-20}{1}", TOKEN_CREATED, Created);
                String strTermination = String.Format("    {0,-20}{1}", TOKEN_TERMINATION, Termination);
                String strLicencedTo = String.Format("    {0,-20}{1}", TOKEN_LICENCED_TO, LicencedTo);
                String strOptions = String.Format("    {0,-20}{1}", TOKEN_OPTIONS, m_il.LicenseType.Options);
                // Reading Checksum here may compute and store it, so the first read of LicensePAK
                // fixes the checksum.
                String strChecksum = String.Format("    {0,-20}{1}", TOKEN_CHECKSUM, Checksum);

                astrLine.Add("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                astrLine.Add("                                                                        ");
                astrLine.Add(strHeading);
                astrLine.Add("                                                                        ");
                astrLine.Add("                                                                        ");
                astrLine.Add("    This document is non-transferable. It is supplied to the customer as");
                astrLine.Add(strPartOfLicence);
                astrLine.Add("    or dissemination of the contents of this document is improper and   ");
                astrLine.Add(strUnlawfulUnlessLicenced);
                astrLine.Add("                                                                        ");
                astrLine.Add("    The Licencee shall maintain the contents of this document as        ");
                astrLine.Add("    confidential, and shall not transfer, disclose or otherwise make it ");
                astrLine.Add("    available to any third party.                                       ");
                astrLine.Add("                                                                        ");
                astrLine.Add("    Any copies of this Software PAK must be limited to internal use by  ");
                astrLine.Add("    the Licencee only.                                                  ");
                astrLine.Add("                                                                        ");
                astrLine.Add("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                astrLine.Add("");
                astrLine.Add("");
                astrLine.Add(strType);
                astrLine.Add("");
                astrLine.Add(strProduct);
                astrLine.Add("");
                astrLine.Add(strIssuer);
                astrLine.Add("");
                astrLine.Add(strCreated);
                astrLine.Add("");
                astrLine.Add(strTermination);
                astrLine.Add("");
                astrLine.Add(strLicencedTo);
                astrLine.Add("");
                astrLine.Add(strOptions);
                astrLine.Add("");
                // Every cached value gets its own #Value: line, in the same order used when
                // hashing.
                foreach (string strValue in Values)
                {
                    var strInfo = String.Format("    {0,-20}{1}", TOKEN_VALUE, strValue);
                    astrLine.Add(strInfo);
                }
                // This is always true in practice, because Values holds at least two entries. It
                // separates the value lines from the checksum line.
                if (Values.Any()) astrLine.Add("");
                astrLine.Add(strChecksum);
                astrLine.Add("");
                astrLine.Add("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                StringBuilder sb = new StringBuilder();
                foreach (string strLine in astrLine)
                {
                    sb.Append(strLine);
                    // Lines end with CRLF explicitly, regardless of the platform newline.
                    sb.Append("\r\n");
                }
                return sb.ToString();
            }
        }
    }
}
