using Integration.Controls;
using PLM.IXMEBEX.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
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

        public const string ResultsFileName = "AnalysisResults.xml";

        // The Utility's view model does the jobs that the two programs share, in its folder layout
        // below the Data folder next to the program: it reads and writes the settings, loads the
        // components and pre-checks, creates the components and runs the pre-checks.
        public PLM.IXMEBEX.Utility.MainWindowViewModel UtilityViewModel = new PLM.IXMEBEX.Utility.MainWindowViewModel { BaseDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + Path.DirectorySeparatorChar };

        public SettingsManager SettingsManager;
        public Thread TasksProcessingThread;

        // The context of the thread that ran Initialize (the window's), so the jobs running on
        // their own thread fill the bound collections there.
        private SynchronizationContext _uiContext;

        public ObservableCollection<object> ModifiedListTypesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedListTypeDetailsColl = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedListTypesColl = new ObservableCollection<object>();
        public ObservableCollection<object> MissingListTypesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedTablesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedTablesDetailsColl = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedTablesColl = new ObservableCollection<object>();
        public ObservableCollection<object> MissingTablesColl = new ObservableCollection<object>();
        public ObservableCollection<object> ComplexTopicsRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> TextDataRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> PrimeTablesRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> UnsupportedObjectsRecordsInfoColl = new ObservableCollection<object>();
        public ObservableCollection<object> HighAsciiTableFieldsColl = new ObservableCollection<object>();
        public ObservableCollection<object> WorkflowAndBPSystemCommandsColl = new ObservableCollection<object>();

        public ObservableCollection<object> ComponentsColl
        {
            get { return UtilityViewModel.ComponentsColl; }
        }

        public ObservableCollection<object> PreChecksColl
        {
            get { return UtilityViewModel.PreChecksColl; }
        }

        public DBConnMgr DBConnMgr
        {
            get { return UtilityViewModel.DBConnMgr; }
        }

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

        #endregion

        #region Initialize

        /// <summary>
        /// The Utility's view model reads the saved connection settings, the components and the
        /// pre-checks; its progress on the components shows as the information text.
        /// </summary>
        public void Initialize()
        {
            _uiContext = SynchronizationContext.Current;

            UtilityViewModel.Initialize();
            SettingsManager = new SettingsManager(UtilityViewModel);
            Password = UtilityViewModel.SettingsManager.CustomSourceDB_Password;
            UtilityViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "ComponentsProgressInfo")
                {
                    InformationText = UtilityViewModel.ComponentsProgressInfo;
                }
            };
        }

        /// <summary>
        /// SQL Server authentication on the given server and database, built as the connection
        /// strings of the Utility are.
        /// </summary>
        public string BuildConnectionString(string server, string user, string password, string database)
        {
            PLM.IXMEBEX.Utility.SettingsManager settings = new PLM.IXMEBEX.Utility.SettingsManager();
            settings.CustomSourceDB_Server = server;
            settings.CustomSourceDB_User = user;
            settings.CustomSourceDB_Password = password;
            settings.CustomSourceDB_Database = database;
            return new DBConnMgr(settings).GetConnectionString(DmDatabaseType.Custom);
        }

        #endregion

        #region Create Components

        /// <summary>
        /// The Utility creates the components on its own thread and saves their statuses.
        /// </summary>
        public void CreateComponents()
        {
            UtilityViewModel.CreateComponents();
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

            Directory.CreateDirectory(UtilityViewModel.BaseDirectory);
            StreamWriter sw = new StreamWriter(UtilityViewModel.BaseDirectory + ResultsFileName, false, Encoding.Unicode);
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
