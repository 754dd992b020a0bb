/*
 * Maps the WorkTime database for LINQ to SQL. WorkTimeDataContext holds the connection and exposes
 * one queryable table each over dbo.Employee, dbo.Task and dbo.Project, whose rows become
 * Employee, Task and Project objects through their Column attributes. Every entity setter follows
 * the same order: it skips equal values, calls a partial Changing hook, raises PropertyChanging,
 * stores the field, raises PropertyChanged with the property name, then calls a partial Changed
 * hook. A context that tracks an entity listens to PropertyChanging so it can record original
 * values before the first change, which SubmitChanges later needs to build its UPDATE statements.
 */
namespace WorkTime.Refresh.Logical
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System;

    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="WorkTime")]
    public partial class WorkTimeDataContext : System.Data.Linq.DataContext
    {
        
        /// <summary>
        /// Built from the Table and Column attributes on the entity classes; being static, it is
        /// shared by every context made through a constructor that takes no mapping argument.
        /// </summary>
        private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
        
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial method: if no other part of this class gives it a body, each call to it is removed
    /// and does nothing; a body given elsewhere runs at the end of every constructor below.
    /// </summary>
    partial void OnCreated();
    #endregion
        
        /// <summary>
        /// Connects with the WorkTimeConnectionString application setting, whose attribute default
        /// is used when the configuration supplies no value.
        /// </summary>
        public WorkTimeDataContext() : 
                base(global::WorkTime.Refresh.Logical.Properties.Settings.Default.WorkTimeConnectionString, mappingSource)
        {
            // Runs after the base constructor has stored the connection and mapping, so an
            // OnCreated body can already use both.
            OnCreated();
        }
        
        /// <summary>
        /// DataContext accepts a connection string, a server name or a database file name here; the
        /// shared attribute mapping applies.
        /// </summary>
        public WorkTimeDataContext(string connection) : 
                base(connection, mappingSource)
        {
            OnCreated();
        }
        
        /// <summary>
        /// Uses a connection the caller already holds instead of creating one from a string; the
        /// shared attribute mapping still applies.
        /// </summary>
        public WorkTimeDataContext(System.Data.IDbConnection connection) : 
                base(connection, mappingSource)
        {
            OnCreated();
        }
        
        /// <summary>
        /// The mappingSource parameter hides the static field, so the caller's mapping, not the
        /// attribute mapping, reaches the base constructor.
        /// </summary>
        public WorkTimeDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
                base(connection, mappingSource)
        {
            OnCreated();
        }
        
        /// <summary>
        /// Combines the caller's existing connection with the caller's mapping; as in the string
        /// overload, the parameter hides the static field.
        /// </summary>
        public WorkTimeDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
                base(connection, mappingSource)
        {
            OnCreated();
        }
        
        /// <summary>
        /// A query over this table runs only when enumerated; EmployeeManager.GetAllEmployees calls
        /// ToList on it, which sends one SELECT over dbo.Employee and loads every row.
        /// </summary>
        public System.Data.Linq.Table<Employee> Employees
        {
            get
            {
                return this.GetTable<Employee>();
            }
        }
        
        /// <summary>
        /// Rows of dbo.Task, keyed by the pair ProjectTemplate and TaskId, so a filter on only one
        /// of the two may match many tasks.
        /// </summary>
        public System.Data.Linq.Table<Task> Tasks
        {
            get
            {
                return this.GetTable<Task>();
            }
        }
        
        /// <summary>
        /// Rows of dbo.Project, keyed by ProjectId; no association links Project to Task, so a join
        /// between them must be written in the query.
        /// </summary>
        public System.Data.Linq.Table<Project> Projects
        {
            get
            {
                return this.GetTable<Project>();
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Employee")]
    public partial class Employee : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared instance with an empty property name is passed on every PropertyChanging
        /// event of every Employee, so a handler cannot learn from it which property is changing;
        /// the name arrives only with PropertyChanged.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Storage fields: the Column attributes name them, so LINQ to SQL writes them directly
        /// when it loads a row, bypassing the setters and raising no change events.
        /// </summary>
        private string _EmpId;
        
        private string _EmpName;
        
        /// <summary>
        /// Holds a SmallInt column; the short range of -32768 to 32767 matches it exactly, so every
        /// stored value fits.
        /// </summary>
        private short _EmpType;
        
        /// <summary>
        /// Backs a Decimal(5,2) column: at most three digits before the point and two after, so
        /// 999.99 is the largest value that fits.
        /// </summary>
        private decimal _CapRate;
        
        private short _PMCode;
        
        private decimal _PMRate;
        
        /// <summary>
        /// The only Employee string column mapped without CanBeNull=false, so this field may be
        /// null after a row is loaded.
        /// </summary>
        private string _PMPwd;
        
        private string _EmpEmail;
        
        /// <summary>
        /// Filled from a DateTime NOT NULL column for loaded rows; a new Employee holds
        /// default(DateTime) until the setter is used.
        /// </summary>
        private System.DateTime _StartWorkDate;

    #region Extensibility Method Definitions
    /// <summary>
    /// For each property, the Changing hook sees the new value while the field still holds the old
    /// one; the Changed hook runs after the field is set and PropertyChanged has fired.
    /// </summary>
    partial void OnCreated();
    partial void OnEmpIdChanging(string value);
    partial void OnEmpIdChanged();
    partial void OnEmpNameChanging(string value);
    partial void OnEmpNameChanged();
    partial void OnEmpTypeChanging(short value);
    partial void OnEmpTypeChanged();
    partial void OnCapRateChanging(decimal value);
    partial void OnCapRateChanged();
    partial void OnPMCodeChanging(short value);
    partial void OnPMCodeChanged();
    partial void OnPMRateChanging(decimal value);
    partial void OnPMRateChanged();
    partial void OnPMPwdChanging(string value);
    partial void OnPMPwdChanged();
    partial void OnEmpEmailChanging(string value);
    partial void OnEmpEmailChanged();
    partial void OnStartWorkDateChanging(System.DateTime value);
    partial void OnStartWorkDateChanged();
    #endregion
        
        /// <summary>
        /// LINQ to SQL needs this parameterless constructor to create an Employee for each loaded
        /// row; OnCreated runs before the loader fills the storage fields.
        /// </summary>
        public Employee()
        {
            OnCreated();
        }
        
        /// <summary>
        /// Primary key: a tracking context identifies an Employee by this value and returns the
        /// same object when one key is loaded again.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmpId", DbType="VarChar(20) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string EmpId
        {
            get
            {
                return this._EmpId;
            }
            set
            {
                // String != compares content ordinally, so assigning an equal string raises
                // nothing, while changing only letter case, such as "ab" to "AB", counts as a
                // change.
                if ((this._EmpId != value))
                {
                    // The hook and PropertyChanging run while the old value is still in the field,
                    // which is when a tracking context copies the original for its UPDATE.
                    this.OnEmpIdChanging(value);
                    this.SendPropertyChanging();
                    this._EmpId = value;
                    // Passes the property name as a literal; renaming the property without
                    // changing this string leaves handlers receiving the old name.
                    this.SendPropertyChanged("EmpId");
                    this.OnEmpIdChanged();
                }
            }
        }
        
        /// <summary>
        /// CanBeNull=false marks the column as non-nullable in the mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmpName", DbType="VarChar(20) NOT NULL", CanBeNull=false)]
        public string EmpName
        {
            get
            {
                return this._EmpName;
            }
            set
            {
                if ((this._EmpName != value))
                {
                    this.OnEmpNameChanging(value);
                    this.SendPropertyChanging();
                    this._EmpName = value;
                    this.SendPropertyChanged("EmpName");
                    this.OnEmpNameChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmpType", DbType="SmallInt NOT NULL")]
        public short EmpType
        {
            get
            {
                return this._EmpType;
            }
            set
            {
                // Short values compare numerically; assigning the stored number again fires no
                // hooks and no events.
                if ((this._EmpType != value))
                {
                    this.OnEmpTypeChanging(value);
                    this.SendPropertyChanging();
                    this._EmpType = value;
                    this.SendPropertyChanged("EmpType");
                    this.OnEmpTypeChanged();
                }
            }
        }
        
        /// <summary>
        /// Same Decimal(5,2) limits as its field: 12.345 has one decimal place too many, and 1000
        /// exceeds the three integer digits.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CapRate", DbType="Decimal(5,2) NOT NULL")]
        public decimal CapRate
        {
            get
            {
                return this._CapRate;
            }
            set
            {
                // Decimal != compares numeric value, not scale: with 1.5 stored, assigning 1.50
                // counts as equal, fires nothing and keeps 1.5.
                if ((this._CapRate != value))
                {
                    this.OnCapRateChanging(value);
                    this.SendPropertyChanging();
                    this._CapRate = value;
                    this.SendPropertyChanged("CapRate");
                    this.OnCapRateChanged();
                }
            }
        }
        
        /// <summary>
        /// SmallInt column, read and written as a short with the same range.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PMCode", DbType="SmallInt NOT NULL")]
        public short PMCode
        {
            get
            {
                return this._PMCode;
            }
            set
            {
                if ((this._PMCode != value))
                {
                    this.OnPMCodeChanging(value);
                    this.SendPropertyChanging();
                    this._PMCode = value;
                    this.SendPropertyChanged("PMCode");
                    this.OnPMCodeChanged();
                }
            }
        }
        
        /// <summary>
        /// Same Decimal(5,2) mapping and limits as CapRate.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PMRate", DbType="Decimal(5,2) NOT NULL")]
        public decimal PMRate
        {
            get
            {
                return this._PMRate;
            }
            set
            {
                if ((this._PMRate != value))
                {
                    this.OnPMRateChanging(value);
                    this.SendPropertyChanging();
                    this._PMRate = value;
                    this.SendPropertyChanged("PMRate");
                    this.OnPMRateChanged();
                }
            }
        }
        
        /// <summary>
        /// VarChar(60) without CanBeNull=false, so the mapping lets this property hold null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PMPwd", DbType="VarChar(60)")]
        public string PMPwd
        {
            get
            {
                return this._PMPwd;
            }
            set
            {
                // With both values null, != is false and nothing fires; going from null to any
                // string, or back, counts as a change.
                if ((this._PMPwd != value))
                {
                    this.OnPMPwdChanging(value);
                    this.SendPropertyChanging();
                    this._PMPwd = value;
                    this.SendPropertyChanged("PMPwd");
                    this.OnPMPwdChanged();
                }
            }
        }
        
        /// <summary>
        /// VarChar(60) NOT NULL, the same width as PMPwd but non-nullable.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmpEmail", DbType="VarChar(60) NOT NULL", CanBeNull=false)]
        public string EmpEmail
        {
            get
            {
                return this._EmpEmail;
            }
            set
            {
                if ((this._EmpEmail != value))
                {
                    this.OnEmpEmailChanging(value);
                    this.SendPropertyChanging();
                    this._EmpEmail = value;
                    this.SendPropertyChanged("EmpEmail");
                    this.OnEmpEmailChanged();
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartWorkDate", DbType="DateTime NOT NULL")]
        public System.DateTime StartWorkDate
        {
            get
            {
                return this._StartWorkDate;
            }
            set
            {
                // DateTime != compares ticks only, so a value that differs just in Kind, such as
                // Local versus Utc with equal ticks, counts as unchanged.
                if ((this._StartWorkDate != value))
                {
                    this.OnStartWorkDateChanging(value);
                    this.SendPropertyChanging();
                    this._StartWorkDate = value;
                    this.SendPropertyChanged("StartWorkDate");
                    this.OnStartWorkDateChanged();
                }
            }
        }
        
        /// <summary>
        /// A tracking context attaches its handler here; with no subscriber the setters still store
        /// values, but no original is recorded by that route.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual, so a subclass may add work around the event; it always sends the shared
        /// empty-name arguments.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Creates fresh event arguments on each call, carrying the name of the property that just
        /// changed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Task")]
    public partial class Task : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared empty-name arguments, as in Employee: PropertyChanging for a Task never names the
        /// property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// First half of the composite key, VarChar(20), the same width as Project.ProjectTemplate.
        /// </summary>
        private string _ProjectTemplate;
        
        /// <summary>
        /// Second half of the key, VarChar(30); two tasks may share a TaskId when their
        /// ProjectTemplate differs.
        /// </summary>
        private string _TaskId;
        
        private string _TaskName;
        
        /// <summary>
        /// Required start time, while the end time below may be absent.
        /// </summary>
        private System.DateTime _TStartTime;
        
        /// <summary>
        /// Nullable&lt;DateTime&gt;, so null here stands for NULL in the column.
        /// </summary>
        private System.Nullable<System.DateTime> _TEndTime;
        
        /// <summary>
        /// Nullable&lt;short&gt; over a nullable SmallInt column.
        /// </summary>
        private System.Nullable<short> _TaskLevel;

        /// <summary>
        /// Backs a Text column, which has no length limit in the mapping.
        /// </summary>
        private string _TaskMemo;

    #region Extensibility Method Definitions
    /// <summary>
    /// The hooks for TEndTime and TaskLevel receive Nullable values, so a body must handle null.
    /// </summary>
    partial void OnCreated();
    partial void OnProjectTemplateChanging(string value);
    partial void OnProjectTemplateChanged();
    partial void OnTaskIdChanging(string value);
    partial void OnTaskIdChanged();
    partial void OnTaskNameChanging(string value);
    partial void OnTaskNameChanged();
    partial void OnTStartTimeChanging(System.DateTime value);
    partial void OnTStartTimeChanged();
    partial void OnTEndTimeChanging(System.Nullable<System.DateTime> value);
    partial void OnTEndTimeChanged();
    partial void OnTaskLevelChanging(System.Nullable<short> value);
    partial void OnTaskLevelChanged();
    partial void OnTaskMemoChanging(string value);
    partial void OnTaskMemoChanged();
    #endregion
        
        /// <summary>
        /// Used by LINQ to SQL for each loaded Task row; OnCreated runs before the storage fields
        /// are filled.
        /// </summary>
        public Task()
        {
            OnCreated();
        }
        
        /// <summary>
        /// Together with TaskId forms the primary key; LINQ to SQL rejects a change to an identity
        /// member of a tracked object when changes are submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectTemplate", DbType="VarChar(20) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string ProjectTemplate
        {
            get
            {
                return this._ProjectTemplate;
            }
            set
            {
                if ((this._ProjectTemplate != value))
                {
                    this.OnProjectTemplateChanging(value);
                    this.SendPropertyChanging();
                    this._ProjectTemplate = value;
                    this.SendPropertyChanged("ProjectTemplate");
                    this.OnProjectTemplateChanged();
                }
            }
        }
        
        /// <summary>
        /// VarChar(30) NOT NULL, part of the key, so the same identity rule applies as for
        /// ProjectTemplate.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaskId", DbType="VarChar(30) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string TaskId
        {
            get
            {
                return this._TaskId;
            }
            set
            {
                if ((this._TaskId != value))
                {
                    this.OnTaskIdChanging(value);
                    this.SendPropertyChanging();
                    this._TaskId = value;
                    this.SendPropertyChanged("TaskId");
                    this.OnTaskIdChanged();
                }
            }
        }
        
        /// <summary>
        /// VarChar(60) NOT NULL, non-nullable in the mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaskName", DbType="VarChar(60) NOT NULL", CanBeNull=false)]
        public string TaskName
        {
            get
            {
                return this._TaskName;
            }
            set
            {
                if ((this._TaskName != value))
                {
                    this.OnTaskNameChanging(value);
                    this.SendPropertyChanging();
                    this._TaskName = value;
                    this.SendPropertyChanged("TaskName");
                    this.OnTaskNameChanged();
                }
            }
        }
        
        /// <summary>
        /// DateTime NOT NULL; a new Task holds default(DateTime) until set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TStartTime", DbType="DateTime NOT NULL")]
        public System.DateTime TStartTime
        {
            get
            {
                return this._TStartTime;
            }
            set
            {
                if ((this._TStartTime != value))
                {
                    this.OnTStartTimeChanging(value);
                    this.SendPropertyChanging();
                    this._TStartTime = value;
                    this.SendPropertyChanged("TStartTime");
                    this.OnTStartTimeChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TEndTime", DbType="DateTime")]
        public System.Nullable<System.DateTime> TEndTime
        {
            get
            {
                return this._TEndTime;
            }
            set
            {
                // Lifted != on Nullable: null against null is false, so nothing fires; null
                // against a date is true; two dates compare by ticks.
                if ((this._TEndTime != value))
                {
                    this.OnTEndTimeChanging(value);
                    this.SendPropertyChanging();
                    this._TEndTime = value;
                    this.SendPropertyChanged("TEndTime");
                    this.OnTEndTimeChanged();
                }
            }
        }

        /// <summary>
        /// Nullable SmallInt, so a level may be absent as well as any short value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaskLevel", DbType="SmallInt")]
        public System.Nullable<short> TaskLevel
        {
            get
            {
                return this._TaskLevel;
            }
            set
            {
                // With 3 stored, assigning null counts as a change, fires both events and clears
                // the level; assigning 3 again fires nothing.
                if ((this._TaskLevel != value))
                {
                    this.OnTaskLevelChanging(value);
                    this.SendPropertyChanging();
                    this._TaskLevel = value;
                    this.SendPropertyChanged("TaskLevel");
                    this.OnTaskLevelChanged();
                }
            }
        }
        
        /// <summary>
        /// UpdateCheck.Never leaves this column out of the original-value comparison that LINQ to
        /// SQL adds to UPDATE and DELETE statements; SQL Server cannot compare Text values with =.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaskMemo", DbType="Text", UpdateCheck=UpdateCheck.Never)]
        public string TaskMemo
        {
            get
            {
                return this._TaskMemo;
            }
            set
            {
                if ((this._TaskMemo != value))
                {
                    this.OnTaskMemoChanging(value);
                    this.SendPropertyChanging();
                    this._TaskMemo = value;
                    this.SendPropertyChanged("TaskMemo");
                    this.OnTaskMemoChanged();
                }
            }
        }
        
        /// <summary>
        /// The tracking context subscribes here, as for Employee, to record originals before a
        /// change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Always sends the shared empty-name arguments, whatever property is changing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// The name given here is the one passed by the setter literal, such as "TaskMemo".
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [Table(Name="dbo.Project")]
    public partial class Project : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared empty-name arguments for every PropertyChanging event of every Project.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Primary key field, VarChar(30).
        /// </summary>
        private string _ProjectId;
        
        private string _ProjectName;
        
        /// <summary>
        /// Not part of this table's key, unlike in Task; the VarChar(20) width matches
        /// Task.ProjectTemplate.
        /// </summary>
        private string _ProjectTemplate;
        
        /// <summary>
        /// Start and end times are both required here, unlike Task, whose end time may be null.
        /// </summary>
        private System.DateTime _PStartTime;
        
        private System.DateTime _PEndTime;
        
        /// <summary>
        /// VarChar(20), the same width as Employee.EmpId; no association between the two is mapped.
        /// </summary>
        private string _PMId;
        
        /// <summary>
        /// Decimal(5,2), with the same 999.99 ceiling as the employee rates.
        /// </summary>
        private decimal _ProjectRate;
        
        /// <summary>
        /// SmallInt column held as a short.
        /// </summary>
        private short _ProjectType;

        /// <summary>
        /// Mapped as SmallInt, so any value from -32768 to 32767 round-trips; the mapping does not
        /// restrict it to two values.
        /// </summary>
        private short _IsExam;

    #region Extensibility Method Definitions
    /// <summary>
    /// Each Changing hook sees the new value before PropertyChanging fires; each Changed hook runs
    /// after PropertyChanged.
    /// </summary>
    partial void OnCreated();
    partial void OnProjectIdChanging(string value);
    partial void OnProjectIdChanged();
    partial void OnProjectNameChanging(string value);
    partial void OnProjectNameChanged();
    partial void OnProjectTemplateChanging(string value);
    partial void OnProjectTemplateChanged();
    partial void OnPStartTimeChanging(System.DateTime value);
    partial void OnPStartTimeChanged();
    partial void OnPEndTimeChanging(System.DateTime value);
    partial void OnPEndTimeChanged();
    partial void OnPMIdChanging(string value);
    partial void OnPMIdChanged();
    partial void OnProjectRateChanging(decimal value);
    partial void OnProjectRateChanged();
    partial void OnProjectTypeChanging(short value);
    partial void OnProjectTypeChanged();
    partial void OnIsExamChanging(short value);
    partial void OnIsExamChanged();
    #endregion
        
        /// <summary>
        /// Used by LINQ to SQL for each loaded Project row; OnCreated runs before the storage
        /// fields are filled.
        /// </summary>
        public Project()
        {
            OnCreated();
        }
        
        /// <summary>
        /// Sole primary key, so a tracking context returns one Project object per ProjectId.
        /// </summary>
        [Column(Storage="_ProjectId", DbType="VarChar(30) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string ProjectId
        {
            get
            {
                return this._ProjectId;
            }
            set
            {
                // Ordinal string comparison, as in the other entities: a change of letter case
                // alone counts as a change.
                if ((this._ProjectId != value))
                {
                    this.OnProjectIdChanging(value);
                    this.SendPropertyChanging();
                    this._ProjectId = value;
                    this.SendPropertyChanged("ProjectId");
                    this.OnProjectIdChanged();
                }
            }
        }
        
        [Column(Storage="_ProjectName", DbType="VarChar(60) NOT NULL", CanBeNull=false)]
        public string ProjectName
        {
            get
            {
                return this._ProjectName;
            }
            set
            {
                if ((this._ProjectName != value))
                {
                    this.OnProjectNameChanging(value);
                    this.SendPropertyChanging();
                    this._ProjectName = value;
                    this.SendPropertyChanged("ProjectName");
                    this.OnProjectNameChanged();
                }
            }
        }
        
        /// <summary>
        /// VarChar(20) NOT NULL, non-nullable in the mapping.
        /// </summary>
        [Column(Storage="_ProjectTemplate", DbType="VarChar(20) NOT NULL", CanBeNull=false)]
        public string ProjectTemplate
        {
            get
            {
                return this._ProjectTemplate;
            }
            set
            {
                if ((this._ProjectTemplate != value))
                {
                    this.OnProjectTemplateChanging(value);
                    this.SendPropertyChanging();
                    this._ProjectTemplate = value;
                    this.SendPropertyChanged("ProjectTemplate");
                    this.OnProjectTemplateChanged();
                }
            }
        }
        
        [Column(Storage="_PStartTime", DbType="DateTime NOT NULL")]
        public System.DateTime PStartTime
        {
            get
            {
                return this._PStartTime;
            }
            set
            {
                // Compares ticks only, so a change of Kind alone fires no events.
                if ((this._PStartTime != value))
                {
                    this.OnPStartTimeChanging(value);
                    this.SendPropertyChanging();
                    this._PStartTime = value;
                    this.SendPropertyChanged("PStartTime");
                    this.OnPStartTimeChanged();
                }
            }
        }
        
        /// <summary>
        /// DateTime NOT NULL: a new Project holds default(DateTime) here until set.
        /// </summary>
        [Column(Storage="_PEndTime", DbType="DateTime NOT NULL")]
        public System.DateTime PEndTime
        {
            get
            {
                return this._PEndTime;
            }
            set
            {
                if ((this._PEndTime != value))
                {
                    this.OnPEndTimeChanging(value);
                    this.SendPropertyChanging();
                    this._PEndTime = value;
                    this.SendPropertyChanged("PEndTime");
                    this.OnPEndTimeChanged();
                }
            }
        }
        
        /// <summary>
        /// VarChar(20) NOT NULL, non-nullable in the mapping.
        /// </summary>
        [Column(Storage="_PMId", DbType="VarChar(20) NOT NULL", CanBeNull=false)]
        public string PMId
        {
            get
            {
                return this._PMId;
            }
            set
            {
                if ((this._PMId != value))
                {
                    this.OnPMIdChanging(value);
                    this.SendPropertyChanging();
                    this._PMId = value;
                    this.SendPropertyChanged("PMId");
                    this.OnPMIdChanged();
                }
            }
        }
        
        /// <summary>
        /// Decimal(5,2): 1000 or more exceeds the three integer digits.
        /// </summary>
        [Column(Storage="_ProjectRate", DbType="Decimal(5,2) NOT NULL")]
        public decimal ProjectRate
        {
            get
            {
                return this._ProjectRate;
            }
            set
            {
                // Numeric comparison: with 2.5 stored, assigning 2.50 counts as equal and fires
                // nothing.
                if ((this._ProjectRate != value))
                {
                    this.OnProjectRateChanging(value);
                    this.SendPropertyChanging();
                    this._ProjectRate = value;
                    this.SendPropertyChanged("ProjectRate");
                    this.OnProjectRateChanged();
                }
            }
        }
        
        [Column(Storage="_ProjectType", DbType="SmallInt NOT NULL")]
        public short ProjectType
        {
            get
            {
                return this._ProjectType;
            }
            set
            {
                if ((this._ProjectType != value))
                {
                    this.OnProjectTypeChanging(value);
                    this.SendPropertyChanging();
                    this._ProjectType = value;
                    this.SendPropertyChanged("ProjectType");
                    this.OnProjectTypeChanged();
                }
            }
        }
        
        /// <summary>
        /// SmallInt NOT NULL, so a new Project holds 0 until set.
        /// </summary>
        [Column(Storage="_IsExam", DbType="SmallInt NOT NULL")]
        public short IsExam
        {
            get
            {
                return this._IsExam;
            }
            set
            {
                if ((this._IsExam != value))
                {
                    this.OnIsExamChanging(value);
                    this.SendPropertyChanging();
                    this._IsExam = value;
                    this.SendPropertyChanged("IsExam");
                    this.OnIsExamChanged();
                }
            }
        }
        
        /// <summary>
        /// Subscribed by a tracking context to record originals before the first change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual, so a subclass may add work around the event; it sends the shared empty-name
        /// arguments.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Creates fresh event arguments on each call with the changed property's name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
