/*
 * Maps three SQL Server tables to LINQ to SQL entities and exposes them through one data context.
 * A license type is the parent row: it owns a set of issued licenses and a set of name/value
 * fields, and each child holds the parent's LicenseTypeID as its foreign key. Every entity raises
 * PropertyChanging before and PropertyChanged after a real value change, which lets the context
 * track edits for SubmitChanges. The parent's collection callbacks and the child's LicenseType
 * setter call each other, so changing either side of a link updates both the object references and
 * the key.
 */
namespace LicenseServer
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System;

    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name = "LicenseServerDatabase")]
    public class LicenseServerDatabaseDataContext : System.Data.Linq.DataContext
    {

        /// <summary>
        /// Built from the Table, Column and Association attributes in this file; one static
        /// instance is shared by every context made through a constructor that takes no mapping
        /// source, so all such contexts use the same mapping object.
        /// </summary>
        private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Reads the named connection string from the application configuration; if no entry of
        /// that name exists, the indexer yields null and this constructor throws a
        /// NullReferenceException.
        /// </summary>
        public LicenseServerDatabaseDataContext() :
                base(global::System.Configuration.ConfigurationManager.ConnectionStrings["LicenseServerDatabaseConnectionString"].ConnectionString, mappingSource)
        {
        }

        /// <summary>
        /// The web services use this overload with a file path from Server.MapPath; unlike the
        /// string overload that takes a mapping source, it wraps the string in a
        /// Stubs.SqlExpressConnection instead of handing it to the base class as a connection
        /// string.
        /// </summary>
        public LicenseServerDatabaseDataContext(string connection) :
                base(new Stubs.SqlExpressConnection(connection), mappingSource)
        {
        }

        public LicenseServerDatabaseDataContext(System.Data.IDbConnection connection) :
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Passes the string straight to the base class as a connection string, together with the
        /// caller's mapping source.
        /// </summary>
        public LicenseServerDatabaseDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public LicenseServerDatabaseDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Each table property returns the context's table for its entity type; queries built on it
        /// run against the database when enumerated, and InsertOnSubmit on it queues a row for the
        /// next SubmitChanges.
        /// </summary>
        public System.Data.Linq.Table<IssuedLicense> IssuedLicenses
        {
            get
            {
                return this.GetTable<IssuedLicense>();
            }
        }

        public System.Data.Linq.Table<LicenseType> LicenseTypes
        {
            get
            {
                return this.GetTable<LicenseType>();
            }
        }

        public System.Data.Linq.Table<LicenseField> LicenseFields
        {
            get
            {
                return this.GetTable<LicenseField>();
            }
        }
    }

    /// <summary>
    /// One row per license handed out; LicenseSerial is assigned by the database, and LicenseTypeID
    /// links the row to its LicenseType and is kept in step with the LicenseType reference below.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.IssuedLicenses")]
    public class IssuedLicense : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Shared, name-less argument for every PropertyChanging raise, so listeners learn only
        /// that this entity is about to change; that is enough for the context to record the
        /// entity's original values before the first edit.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _LicenseSerial;

        private System.DateTime _IssueDate;

        /// <summary>
        /// Null means the license carries no expiry date, and the column allows NULL.
        /// </summary>
        private System.Nullable<System.DateTime> _ExpiryDate;

        private int _LicenseTypeID;

        private string _CustomerName;

        private string _CustomerCity;

        private string _CustomerCountry;

        private string _CustomerZip;

        private string _Reseller;

        private string _Requestor;

        private string _Checksum;

        /// <summary>
        /// Holder for the parent LicenseType, filled by the context on access or by the LicenseType
        /// setter; its HasLoadedOrAssignedValue flag governs both the LicenseTypeID setter and the
        /// LicenseType setter.
        /// </summary>
        private EntityRef<LicenseType> _LicenseType;

        public IssuedLicense()
        {
            this._LicenseType = default(EntityRef<LicenseType>);
        }

        /// <summary>
        /// Identity key: it stays 0 on a new object, the database generates it on insert, and
        /// AutoSync.OnInsert copies it back into this property during SubmitChanges.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LicenseSerial", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int LicenseSerial
        {
            get
            {
                return this._LicenseSerial;
            }
            set
            {
                // Equal values return without raising events, so assigning the current value does
                // not mark the entity as changed; otherwise PropertyChanging fires before the
                // write and PropertyChanged after it. Every scalar setter in this file follows
                // this pattern.
                if ((this._LicenseSerial != value))
                {
                    this.SendPropertyChanging();
                    this._LicenseSerial = value;
                    this.SendPropertyChanged("LicenseSerial");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_IssueDate", DbType = "DateTime NOT NULL")]
        public System.DateTime IssueDate
        {
            get
            {
                return this._IssueDate;
            }
            set
            {
                if ((this._IssueDate != value))
                {
                    this.SendPropertyChanging();
                    this._IssueDate = value;
                    this.SendPropertyChanged("IssueDate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ExpiryDate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> ExpiryDate
        {
            get
            {
                return this._ExpiryDate;
            }
            set
            {
                // Lifted comparison on nullable dates: null against a date counts as different,
                // and null against null counts as equal, so no events fire.
                if ((this._ExpiryDate != value))
                {
                    this.SendPropertyChanging();
                    this._ExpiryDate = value;
                    this.SendPropertyChanged("ExpiryDate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LicenseTypeID", DbType = "Int NOT NULL")]
        public int LicenseTypeID
        {
            get
            {
                return this._LicenseTypeID;
            }
            set
            {
                if ((this._LicenseTypeID != value))
                {
                    // Once the LicenseType reference has been loaded or assigned, the key can
                    // change only through that reference, and setting the ID directly throws
                    // ForeignKeyReferenceAlreadyHasValueException. On a fresh object with no
                    // reference yet, the ID can be set freely.
                    if (this._LicenseType.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._LicenseTypeID = value;
                    this.SendPropertyChanged("LicenseTypeID");
                }
            }
        }

        /// <summary>
        /// The setter checks neither NOT NULL nor the 128-character limit; values breaking them are
        /// rejected by the database when SubmitChanges writes the row. The same holds for the other
        /// string columns.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CustomerName", DbType = "NVarChar(128) NOT NULL", CanBeNull = false)]
        public string CustomerName
        {
            get
            {
                return this._CustomerName;
            }
            set
            {
                if ((this._CustomerName != value))
                {
                    this.SendPropertyChanging();
                    this._CustomerName = value;
                    this.SendPropertyChanged("CustomerName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CustomerCity", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string CustomerCity
        {
            get
            {
                return this._CustomerCity;
            }
            set
            {
                if ((this._CustomerCity != value))
                {
                    this.SendPropertyChanging();
                    this._CustomerCity = value;
                    this.SendPropertyChanged("CustomerCity");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CustomerCountry", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string CustomerCountry
        {
            get
            {
                return this._CustomerCountry;
            }
            set
            {
                if ((this._CustomerCountry != value))
                {
                    this.SendPropertyChanging();
                    this._CustomerCountry = value;
                    this.SendPropertyChanged("CustomerCountry");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CustomerZip", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string CustomerZip
        {
            get
            {
                return this._CustomerZip;
            }
            set
            {
                if ((this._CustomerZip != value))
                {
                    this.SendPropertyChanging();
                    this._CustomerZip = value;
                    this.SendPropertyChanged("CustomerZip");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Reseller", DbType = "NVarChar(128) NOT NULL", CanBeNull = false)]
        public string Reseller
        {
            get
            {
                return this._Reseller;
            }
            set
            {
                if ((this._Reseller != value))
                {
                    this.SendPropertyChanging();
                    this._Reseller = value;
                    this.SendPropertyChanged("Reseller");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Requestor", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string Requestor
        {
            get
            {
                return this._Requestor;
            }
            set
            {
                if ((this._Requestor != value))
                {
                    this.SendPropertyChanging();
                    this._Requestor = value;
                    this.SendPropertyChanged("Requestor");
                }
            }
        }

        /// <summary>
        /// Stored as given; nothing in this class computes or checks it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Checksum", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string Checksum
        {
            get
            {
                return this._Checksum;
            }
            set
            {
                if ((this._Checksum != value))
                {
                    this.SendPropertyChanging();
                    this._Checksum = value;
                    this.SendPropertyChanged("Checksum");
                }
            }
        }

        /// <summary>
        /// Child side of the LicenseType_IssuedLicense link; ThisKey names LicenseTypeID as the
        /// foreign key that this reference mirrors.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "LicenseType_IssuedLicense", Storage = "_LicenseType", ThisKey = "LicenseTypeID", IsForeignKey = true)]
        public LicenseType LicenseType
        {
            get
            {
                return this._LicenseType.Entity;
            }
            set
            {
                LicenseType previousValue = this._LicenseType.Entity;
                // Proceeds when the parent changes, or when nothing has been loaded or assigned
                // yet, so that even a first null assignment is recorded; reassigning the same
                // loaded parent does nothing, and this is what ends the nested calls described
                // below.
                if (((previousValue != value)
                            || (this._LicenseType.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before Remove because Remove runs the old
                        // parent's detach callback, which sets this property to null again; with
                        // the field already null and marked as assigned, that nested call hits the
                        // guard above and returns.
                        this._LicenseType.Entity = null;
                        previousValue.IssuedLicenses.Remove(this);
                    }
                    // The field is set before Add for the same reason: Add runs
                    // attach_IssuedLicenses, which assigns this same parent back, and the guard
                    // then sees no change.
                    this._LicenseType.Entity = value;
                    if ((value != null))
                    {
                        value.IssuedLicenses.Add(this);
                        // Copies the parent's key straight into the field, bypassing the
                        // LicenseTypeID setter, which would throw now that a reference is
                        // assigned; for example, a parent with LicenseTypeID 5 leaves this row's
                        // LicenseTypeID at 5.
                        this._LicenseTypeID = value.LicenseTypeID;
                    }
                    else
                    {
                        // Clearing the parent resets the key to 0.
                        this._LicenseTypeID = default(int);
                    }
                    this.SendPropertyChanged("LicenseType");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; the same holds for SendPropertyChanged.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // A new argument object carries the changed property's name, unlike the shared
                // empty one used for PropertyChanging.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A kind of license that can be issued. Retired types stay in the table together with their
    /// issued licenses, but the services leave them out of issuing and out of the list of valid
    /// types.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.LicenseTypes")]
    public class LicenseType : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _LicenseTypeID;

        private string _LicenseTypeName;

        private bool _Retired;

        private string _Issuer;

        private string _Options;

        private string _Product;

        private string _Type;

        /// <summary>
        /// Null means no day count is set for this type, and the column allows NULL.
        /// </summary>
        private System.Nullable<int> _ExpiryDays;

        /// <summary>
        /// Child collections; the callbacks below set each child's LicenseType when the child is
        /// added to or removed from a set.
        /// </summary>
        private EntitySet<IssuedLicense> _IssuedLicenses;

        private EntitySet<LicenseField> _LicenseFields;

        public LicenseType()
        {
            // The callbacks are wired here so that Add and Remove on either set keep each child's
            // back reference and key in step with its membership.
            this._IssuedLicenses = new EntitySet<IssuedLicense>(new Action<IssuedLicense>(this.attach_IssuedLicenses), new Action<IssuedLicense>(this.detach_IssuedLicenses));
            this._LicenseFields = new EntitySet<LicenseField>(new Action<LicenseField>(this.attach_LicenseFields), new Action<LicenseField>(this.detach_LicenseFields));
        }

        /// <summary>
        /// Identity key, generated on insert and read back by AutoSync.OnInsert; children copy it
        /// in their LicenseType setters, so a child linked to an unsaved parent holds 0 at link
        /// time.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LicenseTypeID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int LicenseTypeID
        {
            get
            {
                return this._LicenseTypeID;
            }
            set
            {
                if ((this._LicenseTypeID != value))
                {
                    this.SendPropertyChanging();
                    this._LicenseTypeID = value;
                    this.SendPropertyChanged("LicenseTypeID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LicenseTypeName", DbType = "NVarChar(128) NOT NULL", CanBeNull = false)]
        public string LicenseTypeName
        {
            get
            {
                return this._LicenseTypeName;
            }
            set
            {
                if ((this._LicenseTypeName != value))
                {
                    this.SendPropertyChanging();
                    this._LicenseTypeName = value;
                    this.SendPropertyChanged("LicenseTypeName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Retired", DbType = "Bit NOT NULL")]
        public bool Retired
        {
            get
            {
                return this._Retired;
            }
            set
            {
                if ((this._Retired != value))
                {
                    this.SendPropertyChanging();
                    this._Retired = value;
                    this.SendPropertyChanged("Retired");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Issuer", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string Issuer
        {
            get
            {
                return this._Issuer;
            }
            set
            {
                if ((this._Issuer != value))
                {
                    this.SendPropertyChanging();
                    this._Issuer = value;
                    this.SendPropertyChanged("Issuer");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Options", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string Options
        {
            get
            {
                return this._Options;
            }
            set
            {
                if ((this._Options != value))
                {
                    this.SendPropertyChanging();
                    this._Options = value;
                    this.SendPropertyChanged("Options");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Product", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string Product
        {
            get
            {
                return this._Product;
            }
            set
            {
                if ((this._Product != value))
                {
                    this.SendPropertyChanging();
                    this._Product = value;
                    this.SendPropertyChanged("Product");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Type", DbType = "NVarChar(32) NOT NULL", CanBeNull = false)]
        public string Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                if ((this._Type != value))
                {
                    this.SendPropertyChanging();
                    this._Type = value;
                    this.SendPropertyChanged("Type");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ExpiryDays", DbType = "Int")]
        public System.Nullable<int> ExpiryDays
        {
            get
            {
                return this._ExpiryDays;
            }
            set
            {
                if ((this._ExpiryDays != value))
                {
                    this.SendPropertyChanging();
                    this._ExpiryDays = value;
                    this.SendPropertyChanged("ExpiryDays");
                }
            }
        }

        /// <summary>
        /// Parent side of the link; OtherKey names the children's LicenseTypeID as the column that
        /// joins back to this row.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "LicenseType_IssuedLicense", Storage = "_IssuedLicenses", OtherKey = "LicenseTypeID")]
        public EntitySet<IssuedLicense> IssuedLicenses
        {
            get
            {
                return this._IssuedLicenses;
            }
            set
            {
                // Assign copies the given entities into the existing set rather than replacing the
                // set object, so the attach and detach callbacks stay in place.
                this._IssuedLicenses.Assign(value);
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "LicenseType_LicenseField", Storage = "_LicenseFields", OtherKey = "LicenseTypeID")]
        public EntitySet<LicenseField> LicenseFields
        {
            get
            {
                return this._LicenseFields;
            }
            set
            {
                this._LicenseFields.Assign(value);
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs when a license is added to IssuedLicenses: it raises PropertyChanging on this
        /// parent, then points the child at this parent, which also copies this LicenseTypeID into
        /// the child.
        /// </summary>
        private void attach_IssuedLicenses(IssuedLicense entity)
        {
            this.SendPropertyChanging();
            entity.LicenseType = this;
        }

        /// <summary>
        /// Runs on removal: the child's reference is cleared and its key becomes 0.
        /// </summary>
        private void detach_IssuedLicenses(IssuedLicense entity)
        {
            this.SendPropertyChanging();
            entity.LicenseType = null;
        }

        /// <summary>
        /// The same pair of callbacks, here for the LicenseFields set.
        /// </summary>
        private void attach_LicenseFields(LicenseField entity)
        {
            this.SendPropertyChanging();
            entity.LicenseType = this;
        }

        private void detach_LicenseFields(LicenseField entity)
        {
            this.SendPropertyChanging();
            entity.LicenseType = null;
        }
    }

    /// <summary>
    /// A name/value pair attached to a license type. The primary key is all three columns, so one
    /// type may hold the same field name with several values, but not the same name and value
    /// twice.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.LicenseFields")]
    public class LicenseField : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _LicenseTypeID;

        private string _FieldName;

        private string _FieldValue;

        private EntityRef<LicenseType> _LicenseType;

        public LicenseField()
        {
            this._LicenseType = default(EntityRef<LicenseType>);
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LicenseTypeID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int LicenseTypeID
        {
            get
            {
                return this._LicenseTypeID;
            }
            set
            {
                if ((this._LicenseTypeID != value))
                {
                    // As in IssuedLicense, the key cannot be set directly once the LicenseType
                    // reference is loaded or assigned; here that key is also part of the primary
                    // key.
                    if (this._LicenseType.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._LicenseTypeID = value;
                    this.SendPropertyChanged("LicenseTypeID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FieldName", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string FieldName
        {
            get
            {
                return this._FieldName;
            }
            set
            {
                if ((this._FieldName != value))
                {
                    this.SendPropertyChanging();
                    this._FieldName = value;
                    this.SendPropertyChanged("FieldName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FieldValue", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string FieldValue
        {
            get
            {
                return this._FieldValue;
            }
            set
            {
                if ((this._FieldValue != value))
                {
                    this.SendPropertyChanging();
                    this._FieldValue = value;
                    this.SendPropertyChanged("FieldValue");
                }
            }
        }

        /// <summary>
        /// Same two-way link logic as IssuedLicense.LicenseType, here against the parent's
        /// LicenseFields set: the field is cleared before Remove and set before Add, so the nested
        /// assignments made by the callbacks hit the guard and stop.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "LicenseType_LicenseField", Storage = "_LicenseType", ThisKey = "LicenseTypeID", IsForeignKey = true)]
        public LicenseType LicenseType
        {
            get
            {
                return this._LicenseType.Entity;
            }
            set
            {
                LicenseType previousValue = this._LicenseType.Entity;
                if (((previousValue != value)
                            || (this._LicenseType.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._LicenseType.Entity = null;
                        previousValue.LicenseFields.Remove(this);
                    }
                    this._LicenseType.Entity = value;
                    if ((value != null))
                    {
                        value.LicenseFields.Add(this);
                        this._LicenseTypeID = value.LicenseTypeID;
                    }
                    else
                    {
                        this._LicenseTypeID = default(int);
                    }
                    this.SendPropertyChanged("LicenseType");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591
