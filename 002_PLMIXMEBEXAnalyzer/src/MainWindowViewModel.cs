using Integration.Controls;
using PLM.IXMEBEX.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Linq;

namespace PLM.IXMEBEX.Analyzer
{
    /// <summary>
    /// Holds the connection settings of the analysed database and every result collection of the
    /// window. The collections are created once and only cleared and refilled, because the tables
    /// are bound to them once.
    /// </summary>
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Members

        // The files the analyzer reads and writes sit in the Data folder next to the program.
        public string DataDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

        public const string SettingsFileName = "settings.xml";
        public const string ComponentsFileName = "Components.xml";
        public const string SQLComponentsDirectoryName = "SQLComponents";
        public const string PreChecksFileName = "PreChecks.xml";
        public const string StandardSourceListValuesFileName = "SourceListValues.xml";
        public const string StandardSourceTableFieldsFileName = "SourceTableFields.xml";
        public const string ResultsFileName = "AnalysisResults.xml";

        public SettingsManager SettingsManager;
        public DBConnMgr DBConnMgr;
        public Thread TasksProcessingThread;

        // The context of the thread that ran Initialize (the window's), so the jobs running on
        // their own thread fill the bound collections there.
        private SynchronizationContext _uiContext;

        public ObservableCollection<object> ComponentsColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedListTypesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedListTypeDetailsColl = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedListTypesColl = new ObservableCollection<object>();
        public ObservableCollection<object> MissingListTypesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedTablesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedTablesDetailsColl = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedTablesColl = new ObservableCollection<object>();
        public ObservableCollection<object> MissingTablesColl = new ObservableCollection<object>();
        public ObservableCollection<object> PreChecksColl = new ObservableCollection<object>();
        public ObservableCollection<object> ComplexTopicsRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> TextDataRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> PrimeTablesRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> UnsupportedObjectsRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> HighAsciiTableFieldsColl = new ObservableCollection<object>();
        public ObservableCollection<object> WorkflowAndBPSystemCommandsColl = new ObservableCollection<object>();

        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                if (value == _password) return;
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        private string _informationText;
        public string InformationText
        {
            get { return _informationText; }
            set
            {
                if (value == _informationText) return;
                _informationText = value;
                OnPropertyChanged("InformationText");
            }
        }

        public string SQLComponentsDirectory
        {
            get { return Path.Combine(DataDirectory, SQLComponentsDirectoryName); }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Reads the saved connection settings, the components and the pre-checks.
        /// </summary>
        public void Initialize()
        {
            _uiContext = SynchronizationContext.Current;

            SettingsManager = new SettingsManager(Path.Combine(DataDirectory, SettingsFileName));
            SettingsManager.ReadFromXML(SettingsManager.FilePath);
            Password = SettingsManager.CustomSourceDB_Password;
            DBConnMgr = new DBConnMgr(SettingsManager);

            InitializeComponentsColl();
            InitializePreChecksColl();
        }

        /// <summary>
        /// SQL Server authentication on the given server and database, built as the connection
        /// strings of the Utility are.
        /// </summary>
        public string BuildConnectionString(string server, string user, string password, string database)
        {
            SettingsManager settings = new SettingsManager(null);
            settings.CustomSourceDB_Server = server;
            settings.CustomSourceDB_User = user;
            settings.CustomSourceDB_Password = password;
            settings.CustomSourceDB_Database = database;
            return new DBConnMgr(settings).GetConnectionString(DmDatabaseType.Custom);
        }

        /// <summary>
        /// Loads the components file (the Utility's format); attributes left out take their
        /// defaults.
        /// </summary>
        private void InitializeComponentsColl()
        {
            ComponentsColl.Clear();
            string filePath = Path.Combine(DataDirectory, ComponentsFileName);
            if (!File.Exists(filePath))
            {
                return;
            }
            foreach (XElement componentElement in XDocument.Load(filePath).Root.Elements())
            {
                Component component = new Component();
                component.Order = Convert.ToInt32((string)componentElement.Attribute("Order"));
                component.Type = (string)componentElement.Attribute("Type");
                component.Name = (string)componentElement.Attribute("Name");
                component.Description = (string)componentElement.Attribute("Description");
                component.IgnoreComponent = Convert.ToBoolean((string)componentElement.Attribute("IgnoreComponent"));
                component.Status = (string)componentElement.Attribute("Status");
                component.Directory = (string)componentElement.Attribute("Directory") ?? "";
                component.FileName = (string)componentElement.Attribute("Filename") ?? "";
                // The script's path below the SQL folder.
                component.CPath = Path.Combine(component.Directory, component.FileName);
                ComponentsColl.Add(component);
            }
        }

        /// <summary>
        /// Loads the pre-checks file (the Utility's format).
        /// </summary>
        private void InitializePreChecksColl()
        {
            PreChecksColl.Clear();
            string filePath = Path.Combine(DataDirectory, PreChecksFileName);
            if (!File.Exists(filePath))
            {
                return;
            }
            foreach (XElement checkElement in XDocument.Load(filePath).Root.Elements())
            {
                PreCheck preCheck = new PreCheck();
                preCheck.Order = Convert.ToInt32((string)checkElement.Attribute("Order"));
                preCheck.Name = (string)checkElement.Attribute("Name");
                preCheck.Details = (string)checkElement.Attribute("Details");
                preCheck.Status = (string)checkElement.Attribute("Status");
                preCheck.Message = (string)checkElement.Attribute("Message");
                preCheck.StoredProcedure = (string)checkElement.Attribute("StoredProcedure") ?? "";
                PreChecksColl.Add(preCheck);
            }
        }

        #endregion

        #region Create Components

        public void CreateComponents()
        {
            // Runs on its own STA thread so the window stays responsive and can show messages.
            this.TasksProcessingThread = new Thread(new ParameterizedThreadStart(T_CreateComponentsUsingBackgroundThread));
            this.TasksProcessingThread.SetApartmentState(ApartmentState.STA);
            this.TasksProcessingThread.Start();
        }

        private void T_CreateComponentsUsingBackgroundThread(object parameter)
        {
            try
            {
                this.InformationText = "Creating components ....";
                int count_objSkip = 0, count_objCreate = 0, count_objFail = 0;

                SqlConnection sqlConnection = new SqlConnection(this.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
                sqlConnection.Open();
                foreach (Component objComponent in this.ComponentsColl)
                {
                    // Components without a script, with Order zero or below, or flagged as ignored
                    // are left alone.
                    if (string.IsNullOrEmpty(objComponent.FileName) || objComponent.Order <= 0 || objComponent.IgnoreComponent)
                    {
                        continue;
                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(objComponent.Name) && T_CheckIfComponentExists(sqlConnection, objComponent.Name))
                        {
                            objComponent.Status = "Already Exists";
                            count_objSkip++;
                            continue;
                        }
                        string filename = Path.Combine(SQLComponentsDirectory, objComponent.CPath);
                        string sqlScript = File.Exists(filename) ? File.ReadAllText(filename) : "";
                        if (string.IsNullOrEmpty(sqlScript))
                        {
                            objComponent.Status = "Skipped";
                            continue;
                        }
                        this.InformationText = $" ({count_objCreate} created) Creating {objComponent.Name} ...";
                        // The whole file runs as a single command, so a script must not hold GO
                        // batch separators.
                        SqlCommand objComm = new SqlCommand(sqlScript, sqlConnection);
                        objComm.ExecuteNonQuery();
                        objComponent.Status = "Created";
                        count_objCreate++;
                    }
                    catch (Exception ex)
                    {
                        objComponent.Status = "Failed: " + ex.Message;
                        count_objFail++;
                    }
                }
                sqlConnection.Close();

                this.InformationText = $"Components: {count_objCreate} created, {count_objSkip} already exist, {count_objFail} failed.";
            }
            catch (Exception ex)
            {
                this.InformationText = "Create Components failed: " + ex.Message;
                MessageBox.Show(ex.Message);
            }
            // The statuses are kept in the components file, as the Utility does. Without
            // components there was no file to read, and none is written.
            if (this.ComponentsColl.Count > 0)
            {
                SaveComponentsListAsXML();
            }
        }

        private bool T_CheckIfComponentExists(SqlConnection sqlCon, string name)
        {
            SqlCommand sqlComm = new SqlCommand("SELECT COUNT(*) FROM sys.objects WHERE object_id = OBJECT_ID(@name)", sqlCon);
            sqlComm.Parameters.Add("@name", System.Data.SqlDbType.NVarChar).Value = name;
            return Convert.ToInt32(sqlComm.ExecuteScalar()) == 1;
        }

        private void SaveComponentsListAsXML()
        {
            XElement ownerElem = new XElement("Components");
            foreach (Component comp in ComponentsColl)
            {
                XElement compElem = new XElement("Component");
                compElem.SetAttributeValue("Order", comp.Order);
                compElem.SetAttributeValue("Type", comp.Type);
                compElem.SetAttributeValue("Name", comp.Name);
                compElem.SetAttributeValue("Description", comp.Description);
                compElem.SetAttributeValue("Status", comp.Status);
                compElem.SetAttributeValue("IgnoreComponent", comp.IgnoreComponent);
                compElem.SetAttributeValue("Directory", comp.Directory);
                compElem.SetAttributeValue("Filename", comp.FileName);
                ownerElem.Add(compElem);
            }

            StreamWriter sw = new StreamWriter(Path.Combine(DataDirectory, ComponentsFileName), false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;
        }

        #endregion

        #region Export Results

        /// <summary>
        /// Writes every result collection to the results file, one element per row with its values
        /// as attributes. Any failure is thrown to the caller.
        /// </summary>
        public void SaveAsXML()
        {
            XElement ownerElem = new XElement("AnalysisResults");
            ownerElem.Add(CollectionAsXElement("Components", ComponentsColl));
            ownerElem.Add(CollectionAsXElement("ModifiedListTypes", ModifiedListTypesColl));
            ownerElem.Add(CollectionAsXElement("ModifiedListTypeDetails", ModifiedListTypeDetailsColl));
            ownerElem.Add(CollectionAsXElement("NewlyAddedListTypes", NewlyAddedListTypesColl));
            ownerElem.Add(CollectionAsXElement("MissingListTypes", MissingListTypesColl));
            ownerElem.Add(CollectionAsXElement("ModifiedTables", ModifiedTablesColl));
            ownerElem.Add(CollectionAsXElement("ModifiedTablesDetails", ModifiedTablesDetailsColl));
            ownerElem.Add(CollectionAsXElement("NewlyAddedTables", NewlyAddedTablesColl));
            ownerElem.Add(CollectionAsXElement("MissingTables", MissingTablesColl));
            ownerElem.Add(CollectionAsXElement("PreChecks", PreChecksColl));
            ownerElem.Add(CollectionAsXElement("ComplexTopics", ComplexTopicsRecordsInfoColl));
            ownerElem.Add(CollectionAsXElement("QuantumOfTextData", TextDataRecordsInfoColl));
            ownerElem.Add(CollectionAsXElement("RecordsInPrimeTables", PrimeTablesRecordsInfoColl));
            ownerElem.Add(CollectionAsXElement("UnsupportedObjectTypes", UnsupportedObjectsRecordsInfoColl));
            ownerElem.Add(CollectionAsXElement("HighAsciiTableFields", HighAsciiTableFieldsColl));
            ownerElem.Add(CollectionAsXElement("WorkflowAndBPSystemCommands", WorkflowAndBPSystemCommandsColl));

            Directory.CreateDirectory(DataDirectory);
            StreamWriter sw = new StreamWriter(Path.Combine(DataDirectory, ResultsFileName), false, Encoding.Unicode);
            ownerElem.Save(sw, SaveOptions.None);
            sw.Close();
            sw = null;
        }

        private static XElement CollectionAsXElement(string name, IEnumerable<object> items)
        {
            XElement ownerElem = new XElement(name);
            foreach (object item in items)
            {
                XElement elem = new XElement(item.GetType().Name);
                foreach (PropertyInfo property in item.GetType().GetProperties())
                {
                    // RecordStatus and IsNew of the bindable base say nothing about the results.
                    if (property.DeclaringType.Assembly == typeof(NotifyPropertyChangedBase).Assembly)
                    {
                        continue;
                    }
                    object value = property.GetValue(item);
                    // Lists carried by a row (the attributes of a list type) become child elements.
                    if (value is IEnumerable<object> children && !(value is string))
                    {
                        elem.Add(CollectionAsXElement(property.Name, children));
                    }
                    else
                    {
                        elem.SetAttributeValue(property.Name, value);
                    }
                }
                ownerElem.Add(elem);
            }
            return ownerElem;
        }

        #endregion
    }
}
