/*
 * Holds the state the main window binds to and builds it from files and databases. Initialize
 * works out and creates the folders under BaseDirectory, reads the settings, loads the source and
 * target lists and tables, then the mappings that refer to them and the other data files. Last, it
 * compares each custom set with its standard counterpart, which fills the available, newly added
 * and missing collections and sets record statuses and counters. The constructor hooks the
 * migration collections so that later edits mark their rows with a status. SaveMaskDefinitionsToDB
 * writes the mask rows back by that status in one transaction and applies their new statuses only
 * after the commit. Connection details live in SettingsManager, from which DBConnMgr builds
 * connection strings, and are saved to the settings file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml.Linq;

using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// The members that the view model's parts and the window share, and Initialize, which fills
    /// them from the files that the program writes.
    /// </summary>
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Members

        // Each collection is created once; the window binds it once, so it is only cleared and
        // refilled.
        public ObservableCollection<object> StandardSourceListColl { get; } = new ObservableCollection<object>();
        /// <summary>
        /// Each Standard and Custom pair is loaded from a file of the same name, one from
        /// StandardInputXmlDirectory and one from CustomInputXmlDirectory. Items are typed objects
        /// such as SourceList, SourceTable or LogicalObjectDef stored as object, so readers cast
        /// them back.
        /// </summary>
        public ObservableCollection<object> CustomSourceListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardSourceTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomSourceTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardSourceLogicalObjectDefsColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomSourceLogicalObjectDefsColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardSourceLogicalObjectAttrDefsColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomSourceLogicalObjectAttrDefsColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTargetListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTargetListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTargetTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTargetTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardListMappingColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomListMappingColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTablesMappingColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTablesMappingColl { get; } = new ObservableCollection<object>();

        /// <summary>
        /// The custom-against-standard comparison fills these at the end of Initialize. They hold
        /// the same parent objects as the Custom and Standard collections, not copies, so a status
        /// set during the comparison shows through both.
        /// </summary>
        public ObservableCollection<object> AvailableCustomSourceListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedCustomSourceListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MissingStandardSourceListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> AvailableCustomSourceTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedCustomSourceTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MissingStandardSourceTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> AvailableCustomTargetListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedCustomTargetListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MissingStandardTargetListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> AvailableCustomTargetTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedCustomTargetTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MissingStandardTargetTablesColl { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> TabsInfoListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> TcTablesInfoListColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> TcTablesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> ComponentsColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> PreConversionOperationsColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> PreChecksColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> TextFieldsQueriesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> TasksToDoColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigSettingsColl { get; } = new ObservableCollection<object>();
        /// <summary>
        /// The constructor hooks every collection from here down except MaskColl, ProjMaskColl,
        /// SyncRulesColl, MigSecRulesColl and MigVaultsColl. An edit to a row in a hooked
        /// collection sets that row's RecordStatus.
        /// </summary>
        public ObservableCollection<object> MigUserMapColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigDocTypeColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigFolderTypeColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigRouteSysCommandColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigEORouteSysCommandColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigRouteStepColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigEORouteStepColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MappingRulesColl { get; } = new ObservableCollection<object>();
        /// <summary>
        /// LoadMaskDefinitionsInfoFromDB refills MaskColl through ProjMaskColl. Of these,
        /// SaveMaskDefinitionsToDB writes back only MigMaskColl, MigMaskSegmentColl,
        /// MigMaskConditionColl and MigMaskNextKeyColl.
        /// </summary>
        public ObservableCollection<object> MaskColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskSegmentColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskConditionColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskNextKeyColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> ProjMaskColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> SyncRulesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigSyncRulesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigSecRulesColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigSecRulesConditionColl { get; } = new ObservableCollection<object>();
        public ObservableCollection<object> MigVaultsColl { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Root of every directory below, from App.config's BaseDirectory; it ends with a
        /// separator, as the code that joins file names to it expects.
        /// </summary>
        public string BaseDirectory { get; set; } = ConfigurationManager.AppSettings.Get("BaseDirectory");

        // Set by Initialize from BaseDirectory; each ends with a separator.
        public string XmlDataDirectory { get; set; }
        public string StandardInputXmlDirectory { get; set; }
        public string CustomInputXmlDirectory { get; set; }
        public string StandardScriptsDirectory { get; set; }
        public string CustomScriptsDirectory { get; set; }
        public string SQLComponentsDirectory { get; set; }
        public string ExportDataDumpsDirectory { get; set; }
        public string IXMEBEXXmlDirectory { get; set; }
        public string TextDataDirectory { get; set; }
        public string ThumbnailImagesDirectory { get; set; }

        // Settings file, in BaseDirectory.
        public string SettingsFileName { get; set; } = "Settings.xml";

        // Files in XmlDataDirectory.
        public string ComponentsFileName { get; set; } = "Components.xml";
        public string PreConvOperationFileName { get; set; } = "PreConvOperations.xml";
        public string PreChecksFileName { get; set; } = "PreChecks.xml";
        public string TextsFieldsQueriesFileName { get; set; } = "TextFieldsQueries.xml";
        public string TabsInfoFileName { get; set; } = "TabsInfo.xml";
        public string TcTableInfoFileName { get; set; } = "TcTablesInfo.xml";
        public string TasksToDoFileName { get; set; } = "TasksToDo.xml";

        // Files in StandardInputXmlDirectory and CustomInputXmlDirectory.
        public string StandardSourceListValuesFileName { get; set; } = "SourceListValues.xml";
        /// <summary>
        /// Standard and custom files share one name, and only their folders tell them apart, for
        /// example InputXml\Standard\ListMapping.xml and InputXml\Custom\ListMapping.xml.
        /// </summary>
        public string CustomSourceListValuesFileName { get; set; } = "SourceListValues.xml";
        public string StandardSourceTableFieldsFileName { get; set; } = "SourceTableFields.xml";
        public string CustomSourceTableFieldsFileName { get; set; } = "SourceTableFields.xml";
        public string StandardSourceLogicalDefsFileName { get; set; } = "SourceLogicalDefs.xml";
        public string CustomSourceLogicalDefsFileName { get; set; } = "SourceLogicalDefs.xml";
        public string StandardSourceLogicalAttrDefsFileName { get; set; } = "SourceLogicalAttrDefs.xml";
        public string CustomSourceLogicalAttrDefsFileName { get; set; } = "SourceLogicalAttrDefs.xml";
        public string StandardTargetListValuesFileName { get; set; } = "TargetListValues.xml";
        public string CustomTargetListValuesFileName { get; set; } = "TargetListValues.xml";
        public string StandardTargetTableFieldsFileName { get; set; } = "TargetTableFields.xml";
        public string CustomTargetTableFieldsFileName { get; set; } = "TargetTableFields.xml";
        public string StandardListMappingFileName { get; set; } = "ListMapping.xml";
        public string CustomListMappingFileName { get; set; } = "ListMapping.xml";
        public string StandardTablesMappingFileName { get; set; } = "TablesMapping.xml";
        public string CustomTablesMappingFileName { get; set; } = "TablesMapping.xml";
        public string StandardTablesMappingCommentsFileName { get; set; } = "TablesMappingComments.xml";
        public string CustomTablesMappingCommentsFileName { get; set; } = "TablesMappingComments.xml";
        /// <summary>
        /// This file has a standard name only; no custom name is declared beside it.
        /// </summary>
        public string StandardDescriptiveNamesFileName { get; set; } = "DescriptiveNames.xml";

        // Files in ExportDataDumpsDirectory.
        public string RolesFileName { get; set; } = "Roles.xml";
        public string PreferencePermissionsFileName { get; set; } = "PreferencePermissions.xml";
        public string MappingRulesFileName { get; set; } = "MappingRules.xml";
        public string MasksFileName { get; set; } = "Masks.xml";
        public string PreferredMasksFileName { get; set; } = "PreferredMasks.xml";
        public string SyncRulesFileName { get; set; } = "SyncRules.xml";
        public string SecurityRulesFileName { get; set; } = "SecurityRules.xml";
        public string ThumbnailImagesFileName { get; set; } = "ThumbnailImages.xml";

        public string VerifyGeneratedDataWarningString { get; set; } = "The information was generated before. Generating it again replaces it.\nDo you want to continue?";

        /// <summary>
        /// The progress texts start as "" rather than null.
        /// </summary>
        private bool _isBusy;
        private string _componentsProgressInfo = "";
        private string _preConversionsProgressInfo = "";

        /// <summary>
        /// Set from worker threads; the change notice lets the window follow.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Setting the same value again raises no notice, so repeated sets from a worker
                // loop send only the real changes to the window.
                if (value == _isBusy) return;
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public string ComponentsProgressInfo
        {
            get { return _componentsProgressInfo; }
            set
            {
                if (value == _componentsProgressInfo) return;
                _componentsProgressInfo = value;
                OnPropertyChanged();
            }
        }

        public string PreConversionsProgressInfo
        {
            get { return _preConversionsProgressInfo; }
            set
            {
                if (value == _preConversionsProgressInfo) return;
                _preConversionsProgressInfo = value;
                OnPropertyChanged();
            }
        }

        public Thread TasksProcessingThread { get; set; }

        /// <summary>
        /// The window that shows this view model; set by the window.
        /// </summary>
        public MainWindow Dialog { get; set; }

        /// <summary>
        /// SettingsManager is get-only and created with the view model, so the instance given to
        /// DBConnMgr is the same one that Initialize and the connection-detail methods fill.
        /// </summary>
        public SettingsManager SettingsManager { get; } = new SettingsManager();
        public DBConnMgr DBConnMgr { get; }
        public IxmebexTablesManager IXMEBEXTablesManager { get; }

        #endregion

        /// <summary>
        /// The connection manager builds its connection strings from SettingsManager, which
        /// Initialize fills.
        /// </summary>
        public MainWindowViewModel()
        {
            // The SettingsManager initializer runs before this body, so DBConnMgr receives a live
            // instance, and IxmebexTablesManager then receives DBConnMgr. The order of these two
            // lines is therefore required.
            DBConnMgr = new DBConnMgr(SettingsManager);
            IXMEBEXTablesManager = new IxmebexTablesManager(DBConnMgr);

            // Each save writes the rows that carry the status it reads.
            MarkEditedRows(RecordStatus.Modified, MigUserMapColl, MigDocTypeColl, MigFolderTypeColl, MigRouteSysCommandColl, MigEORouteSysCommandColl,
                MigSyncRulesColl, MigSecRulesConditionColl, MigMaskColl, MigMaskSegmentColl, MigMaskConditionColl, MigMaskNextKeyColl);
            // Route steps use NewlyModified and mapping rules use ToUpdate. SaveMaskRowsToDB
            // updates only Modified rows, which is why the four mask collections belong to the
            // first group.
            MarkEditedRows(RecordStatus.NewlyModified, MigRouteStepColl, MigEORouteStepColl);
            MarkEditedRows(RecordStatus.ToUpdate, MappingRulesColl);
        }

        /// <summary>
        /// Hooks the rows as they are added to the collections: a change of a row's value (other
        /// than RecordStatus and IsNew) marks it editedStatus, unless it is New, IsNew or Deleted.
        /// The loaders fill a row before adding it, so loading marks nothing.
        /// </summary>
        private static void MarkEditedRows(RecordStatus editedStatus, params ObservableCollection<object>[] collections)
        {
            // The hooks are attached once, here. That holds because every collection is get-only
            // and is only cleared and refilled, never replaced.
            foreach (ObservableCollection<object> collection in collections)
            {
                collection.CollectionChanged += (sender, e) =>
                {
                    // NewItems is null for Remove and for Reset (which Clear raises), so those
                    // changes attach nothing. Only added rows get a handler.
                    foreach (object item in e.NewItems ?? new object[0])
                    {
                        // Every item must derive from BasePropertyChanged; any other item throws
                        // InvalidCastException at this cast.
                        BasePropertyChanged row = (BasePropertyChanged)item;
                        // The handler captures row, so it reads that row's current IsNew and
                        // RecordStatus each time a property changes later.
                        row.PropertyChanged += (rowSender, change) =>
                        {
                            // Ignoring RecordStatus and IsNew keeps the reset after a save from
                            // marking the row again, since that reset raises only those two names.
                            // For example, a saved MigMask at NotModified whose keyn is edited
                            // becomes Modified. A row still New stays New, so it is inserted
                            // rather than updated, and a Deleted row stays Deleted.
                            if (change.PropertyName != "RecordStatus" && change.PropertyName != "IsNew" && !row.IsNew
                                && row.RecordStatus != RecordStatus.New && row.RecordStatus != RecordStatus.Deleted)
                                row.RecordStatus = editedStatus;
                        };
                    }
                };
            }
        }

        #region Initialize

        /// <summary>
        /// Reads the settings and refills every collection from the files that the program
        /// writes. A file that is not there leaves its collection empty.
        /// </summary>
        public void Initialize()
        {
            // The folders are worked out and created first, because every load below builds its
            // path from them.
            XmlDataDirectory = SubDirectory("XmlData");
            StandardInputXmlDirectory = SubDirectory("InputXml", "Standard");
            CustomInputXmlDirectory = SubDirectory("InputXml", "Custom");
            StandardScriptsDirectory = SubDirectory("Scripts", "Standard");
            CustomScriptsDirectory = SubDirectory("Scripts", "Custom");
            SQLComponentsDirectory = SubDirectory("SQLComponents");
            ExportDataDumpsDirectory = SubDirectory("EXPORT_DATA_DUMPS");
            IXMEBEXXmlDirectory = SubDirectory("IXMEBEXXml");
            TextDataDirectory = SubDirectory("TextData");
            ThumbnailImagesDirectory = SubDirectory("ThumbnailImages");

            // If BaseDirectory is null, string concatenation drops it and the path is just
            // "Settings.xml", relative to the working folder. Reading the settings here means
            // later database calls through DBConnMgr use the saved details.
            SettingsManager.ReadFromXML(BaseDirectory + SettingsFileName);

            // Each loader clears its collection before reading, so a second call to Initialize
            // replaces the items instead of adding to them.
            LoadSourceLists(StandardInputXmlDirectory + StandardSourceListValuesFileName, StandardSourceListColl);
            LoadSourceLists(CustomInputXmlDirectory + CustomSourceListValuesFileName, CustomSourceListColl);
            LoadSourceTables(StandardInputXmlDirectory + StandardSourceTableFieldsFileName, StandardSourceTablesColl);
            LoadSourceTables(CustomInputXmlDirectory + CustomSourceTableFieldsFileName, CustomSourceTablesColl);
            LoadLogicalDefs(StandardInputXmlDirectory, StandardSourceLogicalDefsFileName, StandardSourceLogicalAttrDefsFileName, StandardSourceLogicalObjectDefsColl, StandardSourceLogicalObjectAttrDefsColl);
            LoadLogicalDefs(CustomInputXmlDirectory, CustomSourceLogicalDefsFileName, CustomSourceLogicalAttrDefsFileName, CustomSourceLogicalObjectDefsColl, CustomSourceLogicalObjectAttrDefsColl);
            LoadTargetLists(StandardInputXmlDirectory + StandardTargetListValuesFileName, StandardTargetListColl);
            LoadTargetLists(CustomInputXmlDirectory + CustomTargetListValuesFileName, CustomTargetListColl);
            LoadTargetTables(StandardInputXmlDirectory + StandardTargetTableFieldsFileName, StandardTargetTablesColl);
            LoadTargetTables(CustomInputXmlDirectory + CustomTargetTableFieldsFileName, CustomTargetTablesColl);

            // The mappings link to the lists and tables loaded above.
            InitializeListMappingColl(StandardListMappingColl, StandardSourceListColl, StandardTargetListColl, StandardInputXmlDirectory + StandardListMappingFileName);
            InitializeListMappingColl(CustomListMappingColl, CustomSourceListColl, CustomTargetListColl, CustomInputXmlDirectory + CustomListMappingFileName);
            InitializeTablesMappingColl(StandardTablesMappingColl, StandardSourceTablesColl, StandardTargetTablesColl, StandardInputXmlDirectory + StandardTablesMappingFileName);
            InitializeTablesMappingColl(CustomTablesMappingColl, CustomSourceTablesColl, CustomTargetTablesColl, CustomInputXmlDirectory + CustomTablesMappingFileName);

            InitializeTcTablesInfoListColl();
            InitializeTabsInfoListColl();
            InitializeComponentsColl();
            InitializePreConversionOperationsColl();
            InitializeTextsFieldsQueriesColl();
            InitializePreChecksColl();
            InitializeTasksToDoColl();

            // The comparisons run last, because each one needs both its Custom and its Standard
            // collection loaded. They also set RecordStatus on the loaded items.
            PrepareCustomSourceListDifferencesDetails();
            PrepareCustomSourceTablesDifferencesDetails();
            PrepareCustomTargetListDifferencesDetails();
            PrepareCustomTargetTablesDifferencesDetails();
        }

        /// <summary>
        /// BaseDirectory joined with the given folders, created when missing, ending with a
        /// separator.
        /// </summary>
        private string SubDirectory(params string[] folders)
        {
            // Example: with BaseDirectory "D:\Mig\" and the folders "InputXml" and "Standard", the
            // path is "D:\Mig\InputXml\Standard". A null BaseDirectory makes the path relative to
            // the working folder.
            string directory = Path.Combine(BaseDirectory ?? "", Path.Combine(folders));
            // CreateDirectory does nothing when the folder already exists, and it creates any
            // missing parent folders.
            Directory.CreateDirectory(directory);
            // The trailing separator lets callers join a file name with a plain +.
            return directory + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Root element of the file, or null when the file is not there.
        /// </summary>
        private static XElement LoadRoot(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            // A file that exists but is not well-formed XML makes XDocument.Load throw, and the
            // exception leaves Initialize.
            return XDocument.Load(filePath).Root;
        }

        /// <summary>
        /// Text of an attribute; the exports leave out attributes whose value is null, which reads
        /// back as "".
        /// </summary>
        private static string AttributeText(XElement element, string name)
        {
            // A present but empty attribute also gives "", so an empty value and a left-out one
            // cannot be told apart.
            XAttribute attribute = element.Attribute(name);
            return (attribute != null) ? attribute.Value : "";
        }

        /// <summary>
        /// Source list types with their values, as ExportSourceLists writes them (GROUP per
        /// TYPE_NAME, ROW per value).
        /// </summary>
        private void LoadSourceLists(string filePath, ObservableCollection<object> sourceListColl)
        {
            // The collection is cleared before the file check, so a missing file leaves it empty
            // instead of holding the previous load.
            sourceListColl.Clear();
            XElement rootElement = LoadRoot(filePath);
            if (rootElement == null)
            {
                return;
            }
            foreach (XElement groupElement in rootElement.Elements("GROUP"))
            {
                SourceList sourceList = new SourceList();
                sourceList.TypeName = AttributeText(groupElement, "TYPE_NAME");
                foreach (XElement rowElement in groupElement.Elements("ROW"))
                {
                    SourceListValue sourceListValue = new SourceListValue();
                    // Each value copies its group's TYPE_NAME, so a value can be traced back to
                    // its list on its own.
                    sourceListValue.TypeName = sourceList.TypeName;
                    // VALUE_ID is required. A ROW without it throws NullReferenceException, and a
                    // non-integer value throws FormatException from Convert.ToInt32.
                    sourceListValue.ValueID = Convert.ToInt32(rowElement.Attribute("VALUE_ID").Value);
                    sourceListValue.ShortDescription = AttributeText(rowElement, "SHORT_DESCR");
                    sourceList.Values.Add(sourceListValue);
                }
                sourceListColl.Add(sourceList);
            }
        }

        /// <summary>
        /// Source tables with their fields, as ExportSourceTablesDefinitions writes them.
        /// </summary>
        private void LoadSourceTables(string filePath, ObservableCollection<object> sourceTablesColl)
        {
            sourceTablesColl.Clear();
            XElement rootElement = LoadRoot(filePath);
            if (rootElement == null)
            {
                return;
            }
            // Only Table children are read. A list-values file given here, which holds GROUP
            // elements, yields an empty collection without any error.
            foreach (XElement tableElement in rootElement.Elements("Table"))
            {
                SourceTable sourceTable = new SourceTable();
                sourceTable.Name = AttributeText(tableElement, "Name");
                foreach (XElement columnElement in tableElement.Elements("Column"))
                {
                    SourceField sourceField = new SourceField();
                    sourceField.Name = AttributeText(columnElement, "Name");
                    sourceField.DataType = AttributeText(columnElement, "DataType");
                    // Non-character columns have no CharMaxlength and keep the field's -1.
                    if (columnElement.Attribute("CharMaxlength") != null)
                    {
                        sourceField.CharMaxLength = Convert.ToInt32(columnElement.Attribute("CharMaxlength").Value);
                    }
                    sourceField.AttrType = AttributeText(columnElement, "AttrType");
                    sourceField.UdtpReference = AttributeText(columnElement, "UdtpReference");
                    sourceTable.Fields.Add(sourceField);
                }
                sourceTablesColl.Add(sourceTable);
            }
        }

        /// <summary>
        /// Logical object and link definitions and their attributes, from the two files that
        /// ExportLogicalObjectDefAndLinkDef writes.
        /// </summary>
        private void LoadLogicalDefs(string directory, string defsFileName, string attrDefsFileName, ObservableCollection<object> defsColl, ObservableCollection<object> attrDefsColl)
        {
            defsColl.Clear();
            attrDefsColl.Clear();
            XElement rootElement = LoadRoot(directory + defsFileName);
            if (rootElement != null)
            {
                // Elements() takes every child whatever its name, unlike the other loaders, which
                // pick out GROUP or Table elements.
                foreach (XElement defElement in rootElement.Elements())
                {
                    LogicalObjectDef logicalObjectDef = new LogicalObjectDef();
                    logicalObjectDef.Type = AttributeText(defElement, "Type");
                    logicalObjectDef.Table = AttributeText(defElement, "Table");
                    logicalObjectDef.ObjTitle = AttributeText(defElement, "ObjTitle");
                    logicalObjectDef.LinkTitle = AttributeText(defElement, "LinkTitle");
                    logicalObjectDef.LabelName = AttributeText(defElement, "LabelName");
                    logicalObjectDef.Description = AttributeText(defElement, "Description");
                    defsColl.Add(logicalObjectDef);
                }
            }
            // The attribute file is read even when the definitions file is missing, because each
            // file is optional on its own.
            rootElement = LoadRoot(directory + attrDefsFileName);
            if (rootElement != null)
            {
                foreach (XElement attrElement in rootElement.Elements())
                {
                    LogicalObjAttrDef logicalObjAttrDef = new LogicalObjAttrDef();
                    logicalObjAttrDef.ObjTitle = AttributeText(attrElement, "ObjTitle");
                    // An object's attributes have no LinkTitle and read back as "", as their
                    // object's does.
                    logicalObjAttrDef.LinkTitle = AttributeText(attrElement, "LinkTitle");
                    logicalObjAttrDef.AttrName = AttributeText(attrElement, "AttrName");
                    logicalObjAttrDef.AttrType = AttributeText(attrElement, "AttrType");
                    logicalObjAttrDef.LegacyAttr = AttributeText(attrElement, "LegacyAttr");
                    logicalObjAttrDef.LabelName = AttributeText(attrElement, "LabelName");
                    logicalObjAttrDef.Description = AttributeText(attrElement, "Description");
                    attrDefsColl.Add(logicalObjAttrDef);
                }
            }
        }

        /// <summary>
        /// Target list types (domains) with their constants. The file comes from the target
        /// system and holds the columns of MIG_TARGET_LIST_VALUES: a GROUP per DOMAIN_NAME and a
        /// ROW per CONSTANT_ID, CONSTANT_NAME and CONSTANT_DESC.
        /// </summary>
        private void LoadTargetLists(string filePath, ObservableCollection<object> targetListColl)
        {
            targetListColl.Clear();
            XElement rootElement = LoadRoot(filePath);
            if (rootElement == null)
            {
                return;
            }
            foreach (XElement groupElement in rootElement.Elements("GROUP"))
            {
                TargetList targetList = new TargetList();
                targetList.Domain = AttributeText(groupElement, "DOMAIN_NAME");
                targetList.Description = AttributeText(groupElement, "DESCRIPTION");
                foreach (XElement rowElement in groupElement.Elements("ROW"))
                {
                    TargetListValue targetListValue = new TargetListValue();
                    targetListValue.Domain = targetList.Domain;
                    // CONSTANT_ID is required in the same way as VALUE_ID: if it is absent or not
                    // an integer, the read throws.
                    targetListValue.ConstantID = Convert.ToInt32(rowElement.Attribute("CONSTANT_ID").Value);
                    targetListValue.ConstantName = AttributeText(rowElement, "CONSTANT_NAME");
                    targetListValue.Description = AttributeText(rowElement, "CONSTANT_DESC");
                    targetList.Values.Add(targetListValue);
                }
                targetListColl.Add(targetList);
            }
        }

        /// <summary>
        /// Target tables with their fields. The file comes from the target system and is shaped
        /// like the source tables file: a Table per Name and Description, a Column per Name,
        /// Description, Domain, DbType and DefaultValue.
        /// </summary>
        private void LoadTargetTables(string filePath, ObservableCollection<object> targetTablesColl)
        {
            targetTablesColl.Clear();
            XElement rootElement = LoadRoot(filePath);
            if (rootElement == null)
            {
                return;
            }
            foreach (XElement tableElement in rootElement.Elements("Table"))
            {
                TargetTable targetTable = new TargetTable();
                targetTable.Name = AttributeText(tableElement, "Name");
                targetTable.Description = AttributeText(tableElement, "Description");
                foreach (XElement columnElement in tableElement.Elements("Column"))
                {
                    TargetField targetField = new TargetField();
                    targetField.Name = AttributeText(columnElement, "Name");
                    targetField.Description = AttributeText(columnElement, "Description");
                    targetField.Domain = AttributeText(columnElement, "Domain");
                    // DbType is optional; when it is absent, the field keeps the value TargetField
                    // starts with.
                    if (columnElement.Attribute("DbType") != null)
                    {
                        targetField.DbType = Convert.ToInt32(columnElement.Attribute("DbType").Value);
                    }
                    targetField.DefaultValue = AttributeText(columnElement, "DefaultValue");
                    targetTable.Fields.Add(targetField);
                }
                targetTablesColl.Add(targetTable);
            }
        }

        #endregion

        #region Custom against standard

        /// <summary>
        /// Source list types, paired by TypeName. A value is the same as a standard value with its
        /// ValueID, and unchanged when it also has its ShortDescription; duplicates share a ValueID.
        /// </summary>
        private void PrepareCustomSourceListDifferencesDetails()
        {
            // Example: a standard value 3 "Open" against a custom value 3 "Open" matches. A custom
            // 3 "OPEN" is a mismatch, because ShortDescription is compared with case. A custom 9
            // with no standard 9 is newly added, and a standard 5 with no custom 5 is counted as
            // missing.
            PrepareCustomDifferencesDetails<SourceList, SourceListValue>(CustomSourceListColl, StandardSourceListColl,
                AvailableCustomSourceListColl, NewlyAddedCustomSourceListColl, MissingStandardSourceListColl,
                list => list.TypeName, list => list.Values,
                (value, other) => value.ValueID == other.ValueID,
                (value, other) => string.Compare(value.ShortDescription, other.ShortDescription, ignoreCase: false) == 0,
                value => value.ValueID,
                (list, matching, mismatch, duplicates, newlyAdded, missing) => { list.Matching = matching; list.Mismatch = mismatch; list.Duplicates = duplicates; list.NewlyAdded = newlyAdded; list.Missing = missing; });
        }

        /// <summary>
        /// Source tables, paired by Name. A field is the same as a standard field with its name
        /// (ignoring case) and Description, and unchanged when it also has its type (DataType,
        /// CharMaxLength, AttrType, UdtpReference); duplicates share a name, ignoring case.
        /// </summary>
        private void PrepareCustomSourceTablesDifferencesDetails()
        {
            // Example: a standard field part_no "Part number" of type VARCHAR 20 against a custom
            // PART_NO "Part number" of type VARCHAR 30 is the same field with a changed type, so
            // it is a mismatch. If the custom Description were "Part no." instead, the custom
            // field would be newly added and the standard one missing.
            PrepareCustomDifferencesDetails<SourceTable, SourceField>(CustomSourceTablesColl, StandardSourceTablesColl,
                AvailableCustomSourceTablesColl, NewlyAddedCustomSourceTablesColl, MissingStandardSourceTablesColl,
                table => table.Name, table => table.Fields,
                (field, other) => string.Compare(field.Name, other.Name, ignoreCase: true) == 0 && string.Compare(field.Description, other.Description, ignoreCase: false) == 0,
                (field, other) => field.DataType == other.DataType && field.CharMaxLength == other.CharMaxLength && field.AttrType == other.AttrType && field.UdtpReference == other.UdtpReference,
                field => field.Name.ToUpper(),
                (table, matching, mismatch, duplicates, newlyAdded, missing) => { table.Matching = matching; table.Mismatch = mismatch; table.Duplicates = duplicates; table.NewlyAdded = newlyAdded; table.Missing = missing; });
        }

        /// <summary>
        /// Target list types, paired by Domain. A value is the same as a standard value with its
        /// ConstantName (ignoring case) and Description, and unchanged when it also has its
        /// ConstantID; duplicates share a ConstantName, ignoring case.
        /// </summary>
        private void PrepareCustomTargetListDifferencesDetails()
        {
            // Example: a standard "DRAFT" with ConstantID 1 against a custom "Draft" with
            // ConstantID 2 and the same Description is a mismatch. If the IDs are equal, the pair
            // matches.
            PrepareCustomDifferencesDetails<TargetList, TargetListValue>(CustomTargetListColl, StandardTargetListColl,
                AvailableCustomTargetListColl, NewlyAddedCustomTargetListColl, MissingStandardTargetListColl,
                list => list.Domain, list => list.Values,
                (value, other) => string.Compare(value.ConstantName, other.ConstantName, ignoreCase: true) == 0 && string.Compare(value.Description, other.Description, ignoreCase: false) == 0,
                (value, other) => value.ConstantID == other.ConstantID,
                value => value.ConstantName.ToUpper(),
                (list, matching, mismatch, duplicates, newlyAdded, missing) => { list.Matching = matching; list.Mismatch = mismatch; list.Duplicates = duplicates; list.NewlyAdded = newlyAdded; list.Missing = missing; });
        }

        /// <summary>
        /// The rules of PrepareCustomTargetTablesDifferencesDetails for any parents (list types or
        /// tables) and their children (values or fields). Parents pair by name, ignoring case: a
        /// shared one goes to available, a custom-only one to newly added, a standard-only one to
        /// missing. A custom child matches when the first standard child that isSameChild finds is
        /// isUnchangedChild too, is a mismatch when it is not, and is newly added when there is
        /// none; a standard child with no same custom child is missing. Children that share a
        /// duplicate key are duplicates.
        /// </summary>
        private static void PrepareCustomDifferencesDetails<TParent, TChild>(ObservableCollection<object> customColl, ObservableCollection<object> standardColl,
            ObservableCollection<object> availableColl, ObservableCollection<object> newlyAddedColl, ObservableCollection<object> missingColl,
            Func<TParent, string> getName, Func<TParent, IList<TChild>> getChildren,
            Func<TChild, TChild, bool> isSameChild, Func<TChild, TChild, bool> isUnchangedChild,
            Func<TChild, object> getDuplicateKey, Action<TParent, int, int, int, int, int> setCounters)
            where TParent : BasePropertyChanged
            where TChild : BasePropertyChanged
        {
            availableColl.Clear();
            newlyAddedColl.Clear();
            missingColl.Clear();
            // When either side is empty, all three result collections stay empty: nothing is
            // reported as newly added or missing, and no status is set.
            if (customColl.Count == 0 || standardColl.Count == 0)
            {
                return;
            }
            // Each item of customColl is cast to TParent as the loop reads it.
            foreach (TParent customParent in customColl)
            {
                // FindByName returns the first standard parent whose name is equal ignoring case.
                // Of two standard parents "Status" and "STATUS", only the first is ever compared.
                TParent standardParent = FindByName(standardColl, getName(customParent), getName);
                if (standardParent == null)
                {
                    newlyAddedColl.Add(customParent);
                    continue;
                }
                IList<TChild> customChildren = getChildren(customParent);
                IList<TChild> standardChildren = getChildren(standardParent);
                int matchingChildren = 0;
                int mismatchedChildren = 0;
                int newlyAddedChildren = 0;
                int deletedChildren = 0;
                // A different child count alone marks the parent Conflict, before any child is
                // compared. This method only ever sets Conflict, AddedRecord or DeletedRecord; it
                // never resets a status.
                if (customChildren.Count != standardChildren.Count)
                {
                    customParent.RecordStatus = RecordStatus.Conflict;
                }
                foreach (TChild customChild in customChildren)
                {
                    // isSameChild receives the standard child first and the custom child second.
                    // The reverse pass below swaps the two.
                    int comparison = CompareChild(standardChildren, customChild, isSameChild, isUnchangedChild);
                    // A matching child keeps whatever status it already had.
                    if (comparison == 2)
                    {
                        matchingChildren++;
                        continue;
                    }
                    // Anything short of a full match marks the parent Conflict.
                    customParent.RecordStatus = RecordStatus.Conflict;
                    if (comparison == 1)
                    {
                        customChild.RecordStatus = RecordStatus.Conflict;
                        mismatchedChildren++;
                        continue;
                    }
                    customChild.RecordStatus = RecordStatus.AddedRecord;
                    newlyAddedChildren++;
                }
                // The reverse pass marks standard children. A mismatched one becomes Conflict and
                // is not counted again. One with no same custom child becomes DeletedRecord and is
                // counted as missing.
                foreach (TChild standardChild in standardChildren)
                {
                    int comparison = CompareChild(customChildren, standardChild, isSameChild, isUnchangedChild);
                    if (comparison == 2)
                    {
                        continue;
                    }
                    if (comparison == 1)
                    {
                        standardChild.RecordStatus = RecordStatus.Conflict;
                        continue;
                    }
                    standardChild.RecordStatus = RecordStatus.DeletedRecord;
                    deletedChildren++;
                }
                // keys holds each distinct key once, and duplicateKeys holds each key seen a
                // second time. List.Contains compares with Equals, so two boxed ValueIDs of 7
                // count as the same key, and strings compare by value.
                List<object> keys = new List<object>();
                List<object> duplicateKeys = new List<object>();
                foreach (TChild child in customChildren)
                {
                    object key = getDuplicateKey(child);
                    if (!keys.Contains(key))
                    {
                        keys.Add(key);
                    }
                    else if (!duplicateKeys.Contains(key))
                    {
                        duplicateKeys.Add(key);
                    }
                }
                // keys.Count below the child count means at least one key repeats.
                if (keys.Count != customChildren.Count)
                {
                    customParent.RecordStatus = RecordStatus.Conflict;
                    foreach (TChild child in customChildren)
                    {
                        // Only children still at NoChange switch to Conflict, so a child already
                        // marked AddedRecord or Conflict above keeps that status.
                        if (duplicateKeys.Contains(getDuplicateKey(child)) && child.RecordStatus == RecordStatus.NoChange)
                        {
                            child.RecordStatus = RecordStatus.Conflict;
                        }
                    }
                }
                // The counters are passed in this order: matching, mismatch, duplicates, newly
                // added, then missing, which receives deletedChildren. Duplicates are the child
                // count minus the distinct keys: keys A, B, A, A give 4 - 2 = 2.
                setCounters(customParent, matchingChildren, mismatchedChildren, customChildren.Count - keys.Count, newlyAddedChildren, deletedChildren);
                // A parent with a standard partner goes to available even when every one of its
                // children matched.
                availableColl.Add(customParent);
            }
            // A standard parent whose name no custom parent has, ignoring case, is missing. Its
            // children get no status.
            foreach (TParent standardParent in standardColl)
            {
                if (FindByName(customColl, getName(standardParent), getName) == null)
                {
                    missingColl.Add(standardParent);
                }
            }
        }

        /// <summary>
        /// Returns the first parent whose name equals name ignoring case, or null if there is none.
        /// string.Compare treats two nulls as equal, so a null name matches only a null name.
        /// </summary>
        private static TParent FindByName<TParent>(ObservableCollection<object> parents, string name, Func<TParent, string> getName) where TParent : class
        {
            foreach (TParent parent in parents)
            {
                if (string.Compare(getName(parent), name, ignoreCase: true) == 0)
                {
                    return parent;
                }
            }
            return null;
        }

        /// <summary>
        /// 2 when the first of the children that isSameChild finds is isUnchangedChild too, 1 when
        /// it is not, 0 when there is none.
        /// </summary>
        private static int CompareChild<TChild>(IList<TChild> children, TChild child, Func<TChild, TChild, bool> isSameChild, Func<TChild, TChild, bool> isUnchangedChild)
        {
            // Children are scanned in order and the first same one decides the result. With two
            // standard values that share ValueID 4, only the first is compared with a custom 4.
            foreach (TChild other in children)
            {
                if (isSameChild(other, child))
                {
                    return isUnchangedChild(other, child) ? 2 : 1;
                }
            }
            return 0;
        }

        #endregion

        #region Connection details

        /// <summary>
        /// Keeps the details for that database and saves them to the settings file that
        /// Initialize reads.
        /// </summary>
        public void SetConnectionDetails(DmDatabaseType databaseType, string server, string user, string password, string database)
        {
            // Only the chosen database's fields change, but the whole settings object, other
            // databases included, is written back to the file.
            StoreConnectionDetails(SettingsManager, databaseType, server, user, password, database);
            SettingsManager.WriteIntoXML(BaseDirectory + SettingsFileName);
            MessageBox.Show(String.Format("Saved the file {0} successfully.", BaseDirectory + SettingsFileName));
        }

        /// <summary>
        /// Opens a connection with the details first; keeps and saves them only when it opens.
        /// </summary>
        public void TestAndSetConnectionDetails(DmDatabaseType databaseType, string server, string user, string password, string database)
        {
            // A separate SettingsManager holds the new details, so the test connection string is
            // built from them alone, and the live settings change only after Open succeeds.
            SettingsManager testSettings = new SettingsManager();
            StoreConnectionDetails(testSettings, databaseType, server, user, password, database);
            // This is a new DBConnMgr over testSettings, not the view model's own DBConnMgr.
            SqlConnection conn = new SqlConnection(new DBConnMgr(testSettings).GetConnectionString(databaseType));
            try
            {
                conn.Open();
                conn.Close();
                conn = null;
                // The details go into the live SettingsManager, which DBConnMgr reads, so later
                // connections to that database use them.
                StoreConnectionDetails(SettingsManager, databaseType, server, user, password, database);
                SettingsManager.WriteIntoXML(BaseDirectory + SettingsFileName);
                MessageBox.Show(String.Format("Connect to database {0} on server {1} is successful.\nSaved the file {2} successfully.", database, server, BaseDirectory + SettingsFileName));
            }
            catch (Exception ex)
            {
                // A failed Open leaves both SettingsManager and the settings file as they were.
                MessageBox.Show("Connection failed.\nError: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the four details into the fields for one database; IXMEBEX_App details go to the
        /// DCADB_ fields. A DmDatabaseType value outside these three cases stores nothing.
        /// </summary>
        private static void StoreConnectionDetails(SettingsManager settings, DmDatabaseType databaseType, string server, string user, string password, string database)
        {
            switch (databaseType)
            {
                case DmDatabaseType.Standard:
                    settings.StdSourceDB_Server = server;
                    settings.StdSourceDB_User = user;
                    settings.StdSourceDB_Password = password;
                    settings.StdSourceDB_Database = database;
                    break;
                case DmDatabaseType.Custom:
                    settings.CustomSourceDB_Server = server;
                    settings.CustomSourceDB_User = user;
                    settings.CustomSourceDB_Password = password;
                    settings.CustomSourceDB_Database = database;
                    break;
                case DmDatabaseType.IXMEBEX_App:
                    settings.DCADB_Server = server;
                    settings.DCADB_User = user;
                    settings.DCADB_Password = password;
                    settings.DCADB_Database = database;
                    break;
            }
        }

        #endregion

        #region Mask definitions

        /// <summary>
        /// Loads the masks (ZZ_MASK with their MASK_RULES query), their migration rows
        /// (MIG_MASKS), segments, conditions, next keys (MIG_MASKS_SEQ_CACHE) and projects
        /// (PROJ_MASK) from the custom database. The collections are cleared first, so a failed
        /// query leaves them empty.
        /// </summary>
        public void LoadMaskDefinitionsInfoFromDB()
        {
            SqlConnection conn = null;
            // These start as empty lists rather than null, so the loops below can run even when a
            // query throws before it assigns its list.
            List<DbRow> dMaskRows = new List<DbRow>();
            List<DbRow> dMaskRulesRows = new List<DbRow>();
            List<DbRow> dMigMaskRows = new List<DbRow>();
            List<DbRow> dMigMaskSegmentRows = new List<DbRow>();
            List<DbRow> dMigMaskConditionRows = new List<DbRow>();
            List<DbRow> dMigMaskNextKeyRows = new List<DbRow>();
            List<DbRow> dProjMaskRows = new List<DbRow>();

            MaskColl.Clear();
            MigMaskColl.Clear();
            MigMaskSegmentColl.Clear();
            MigMaskConditionColl.Clear();
            MigMaskNextKeyColl.Clear();
            ProjMaskColl.Clear();
            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();

                // One read-committed transaction covers all seven reads.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                dMaskRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM ZZ_MASK ORDER BY MASK_ID");
                dMaskRulesRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM MASK_RULES ORDER BY MASK_ID");
                // ORDER BY fixes the order in which rows appear in each collection, for example
                // segments by mask and then sgno.
                dMigMaskRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM MIG_MASKS ORDER BY mask");
                dMigMaskSegmentRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM MIG_MASKS_SEGMENTS ORDER BY mask, sgno");
                dMigMaskConditionRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM MIG_MASK_CONDITIONS ORDER BY mask, cnum");
                dMigMaskNextKeyRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM MIG_MASKS_SEQ_CACHE ORDER BY mask, clas, keyn, pfix");
                dProjMaskRows = DBConnMgr.QueryDB(conn, trans, "SELECT * FROM PROJ_MASK ORDER BY MASK_ID, PROJECT_ID");

                trans.Commit();
                // Setting conn to null after closing it tells the finally that there is nothing
                // left to close. If an exception occurs, conn is still set and the finally closes
                // it.
                trans = null;
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // Each column is read by name with GetValue into the property of the same name; no
            // column is parsed here.
            foreach (DbRow row in dMaskRows)
            {
                Mask mask = new Mask();
                mask.ZZ_ID = row.GetValue("ZZ_ID");
                mask.MASK_ID = row.GetValue("MASK_ID");
                mask.DEFAULT_SIGN = row.GetValue("DEFAULT_SIGN");
                mask.READY_FLAG = row.GetValue("READY_FLAG");
                mask.CLASS_NAME = row.GetValue("CLASS_NAME");
                mask.PRIMARY_SIGN = row.GetValue("PRIMARY_SIGN");
                mask.KEY_NAME = row.GetValue("KEY_NAME");
                mask.KEY_LENGTH = row.GetValue("KEY_LENGTH");
                mask.MASK = row.GetValue("MASK");
                mask.ALP_MASK = row.GetValue("ALP_MASK");
                mask.MIN_MASK = row.GetValue("MIN_MASK");
                mask.MAX_MASK = row.GetValue("MAX_MASK");
                mask.USER_MAX_MASK = row.GetValue("USER_MAX_MASK");
                mask.CURRENT_KEY = row.GetValue("CURRENT_KEY");
                mask.REF_MASK_ID = row.GetValue("REF_MASK_ID");
                mask.UPDATED_ON = row.GetValue("UPDATED_ON");
                // The mask's rule query, matched on MASK_ID ignoring case as the mask export does.
                foreach (DbRow ruleRow in dMaskRulesRows)
                {
                    if (string.Compare(ruleRow.GetValue("MASK_ID"), mask.MASK_ID, true) == 0)
                    {
                        // Only the first rule row with that MASK_ID is used. A mask with no rule
                        // row keeps the DB_QUERY value that Mask starts with.
                        mask.DB_QUERY = ruleRow.GetValue("DB_QUERY");
                        break;
                    }
                }
                MaskColl.Add(mask);
            }

            foreach (DbRow row in dMigMaskRows)
            {
                MigMask migMask = new MigMask();
                migMask.ignr = row.GetValue("ignr");
                migMask.mask = row.GetValue("mask");
                migMask.clas = row.GetValue("clas");
                migMask.keyn = row.GetValue("keyn");
                migMask.orno = row.GetValue("orno");
                migMask.leng = row.GetValue("leng");
                migMask.pref = row.GetValue("pref");
                migMask.refm = row.GetValue("refm");
                migMask.init = row.GetValue("init");
                migMask.pval = row.GetValue("pval");
                migMask.zpad = row.GetValue("zpad");
                migMask.updt = row.GetValue("updt");
                migMask.ursc = row.GetValue("ursc");
                migMask.vodr = row.GetValue("vodr");
                migMask.nrgr = row.GetValue("nrgr");
                migMask.seri = row.GetValue("seri");
                MigMaskColl.Add(migMask);
            }

            foreach (DbRow row in dMigMaskSegmentRows)
            {
                MigMaskSegment migMaskSegment = new MigMaskSegment();
                migMaskSegment.mask = row.GetValue("mask");
                migMaskSegment.sgno = row.GetValue("sgno");
                migMaskSegment.sgty = row.GetValue("sgty");
                migMaskSegment.fval = row.GetValue("fval");
                migMaskSegment.sval = row.GetValue("sval");
                migMaskSegment.patn = row.GetValue("patn");
                migMaskSegment.incr = row.GetValue("incr");
                migMaskSegment.minv = row.GetValue("minv");
                migMaskSegment.maxv = row.GetValue("maxv");
                migMaskSegment.updt = row.GetValue("updt");
                migMaskSegment.PRIMARY_SIGN = row.GetValue("PRIMARY_SIGN");
                MigMaskSegmentColl.Add(migMaskSegment);
            }

            foreach (DbRow row in dMigMaskConditionRows)
            {
                MigMaskCondition migMaskCondition = new MigMaskCondition();
                migMaskCondition.mask = row.GetValue("mask");
                migMaskCondition.cnum = row.GetValue("cnum");
                migMaskCondition.anor = row.GetValue("anor");
                migMaskCondition.str_anor = row.GetValue("str_anor");
                // The properties open and clos hold the columns open_br and clos_br, and str_open
                // and str_clos hold str_open_br and str_clos_br. The save writes them back under
                // the column names.
                migMaskCondition.open = row.GetValue("open_br");
                migMaskCondition.str_open = row.GetValue("str_open_br");
                migMaskCondition.keyn = row.GetValue("keyn");
                migMaskCondition.oper = row.GetValue("oper");
                migMaskCondition.str_oper = row.GetValue("str_oper");
                migMaskCondition.valu = row.GetValue("valu");
                migMaskCondition.clos = row.GetValue("clos_br");
                migMaskCondition.str_clos = row.GetValue("str_clos_br");
                migMaskCondition.updt = row.GetValue("updt");
                MigMaskConditionColl.Add(migMaskCondition);
            }

            foreach (DbRow row in dMigMaskNextKeyRows)
            {
                MigMaskNextKey migMaskNextKey = new MigMaskNextKey();
                migMaskNextKey.mask = row.GetValue("mask");
                migMaskNextKey.clas = row.GetValue("clas");
                migMaskNextKey.keyn = row.GetValue("keyn");
                migMaskNextKey.pfix = row.GetValue("pfix");
                migMaskNextKey.isfu = row.GetValue("isfu");
                migMaskNextKey.seqn = row.GetValue("seqn");
                migMaskNextKey.nrgr = row.GetValue("nrgr");
                migMaskNextKey.seri = row.GetValue("seri");
                migMaskNextKey.updt = row.GetValue("updt");
                MigMaskNextKeyColl.Add(migMaskNextKey);
            }

            foreach (DbRow row in dProjMaskRows)
            {
                ProjMask projMask = new ProjMask();
                projMask.MASK_ID = row.GetValue("MASK_ID");
                projMask.PROJECT_ID = row.GetValue("PROJECT_ID");
                projMask.CLASS_NAME = row.GetValue("CLASS_NAME");
                projMask.KEY_NAME = row.GetValue("KEY_NAME");
                projMask.UPDATED_ON = row.GetValue("UPDATED_ON");
                ProjMaskColl.Add(projMask);
            }
        }

        /// <summary>
        /// Saves the edited mask rows to MIG_MASKS, MIG_MASKS_SEGMENTS, MIG_MASK_CONDITIONS and
        /// MIG_MASKS_SEQ_CACHE in one transaction: rows marked Deleted are deleted, new rows
        /// inserted, Modified rows updated. ZZ_MASK and PROJ_MASK are the legacy data and are
        /// only read.
        /// </summary>
        public void SaveMaskDefinitionsToDB()
        {
            SqlConnection conn = null;

            conn = new SqlConnection(DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
            try
            {
                conn.Open();

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                // The statuses and removals of the saved rows wait for the commit, so a failed
                // save leaves the rows as they were for the next try.
                List<Action> afterCommit = new List<Action>();

                // keyCount picks the leading columns that identify a row: mask for MIG_MASKS, mask
                // and sgno for segments, mask and cnum for conditions, and mask, clas, keyn and
                // pfix for the sequence cache. Each values array is paired with its columns array
                // by index, so both must list their items in the same order.
                SaveMaskRowsToDB(conn, trans, afterCommit, MigMaskColl, "MIG_MASKS", 1,
                    new string[] { "mask", "clas", "keyn", "orno", "leng", "pref", "refm", "init", "pval", "zpad", "ursc", "vodr", "nrgr", "seri", "ignr" },
                    row => { MigMask m = (MigMask)row; return new object[] { m.mask, m.clas, m.keyn, m.orno, m.leng, m.pref, m.refm, m.init, m.pval, m.zpad, m.ursc, m.vodr, m.nrgr, m.seri, m.ignr }; });

                SaveMaskRowsToDB(conn, trans, afterCommit, MigMaskSegmentColl, "MIG_MASKS_SEGMENTS", 2,
                    new string[] { "mask", "sgno", "sgty", "fval", "sval", "patn", "incr", "minv", "maxv", "PRIMARY_SIGN" },
                    row => { MigMaskSegment s = (MigMaskSegment)row; return new object[] { s.mask, s.sgno, s.sgty, s.fval, s.sval, s.patn, s.incr, s.minv, s.maxv, s.PRIMARY_SIGN }; });

                // The numeric codes follow their text forms, as the security-rule save does.
                SaveMaskRowsToDB(conn, trans, afterCommit, MigMaskConditionColl, "MIG_MASK_CONDITIONS", 2,
                    new string[] { "mask", "cnum", "anor", "str_anor", "open_br", "str_open_br", "keyn", "oper", "str_oper", "valu", "clos_br", "str_clos_br" },
                    row =>
                    {
                        MigMaskCondition c = (MigMaskCondition)row;
                        // Worked codes: str_anor "AND" gives 10 and any other text 20, str_open
                        // "(" gives 1 and otherwise 2, and str_clos ")" gives 1 and otherwise 2.
                        // The tests are exact, so "and" gives 20. oper comes from ResolveOperator,
                        // which can throw.
                        return new object[] { c.mask, c.cnum, (c.str_anor == "AND") ? 10 : 20, c.str_anor, (c.str_open == "(") ? 1 : 2, c.str_open, c.keyn, ResolveOperator(c.str_oper), c.str_oper, c.valu, (c.str_clos == ")") ? 1 : 2, c.str_clos };
                    });

                SaveMaskRowsToDB(conn, trans, afterCommit, MigMaskNextKeyColl, "MIG_MASKS_SEQ_CACHE", 4,
                    new string[] { "mask", "clas", "keyn", "pfix", "isfu", "seqn", "nrgr", "seri" },
                    row => { MigMaskNextKey k = (MigMaskNextKey)row; return new object[] { k.mask, k.clas, k.keyn, k.pfix, k.isfu, k.seqn, k.nrgr, k.seri }; });

                // The after-commit actions run only once Commit returns. If a statement or
                // ResolveOperator throws, the catch skips them, and closing the connection in
                // finally rolls back the open transaction, so no table is left partly saved.
                trans.Commit();
                trans = null;
                // Resetting IsNew and RecordStatus raises only those two names, which the edit
                // hooks ignore. Removing a Deleted row raises a Remove change that carries no
                // NewItems.
                foreach (Action action in afterCommit)
                    action();
                conn.Close();
                conn = null;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// Deletes, inserts or updates each row of the collection by its status. The first
        /// keyCount columns identify a row; updt is set by the server in UTC. Once committed,
        /// Deleted rows leave the collection and every row written is marked NotModified.
        /// </summary>
        private void SaveMaskRowsToDB(SqlConnection conn, SqlTransaction trans, List<Action> afterCommit, ObservableCollection<object> rows, string tableName, int keyCount, string[] columns, Func<object, object[]> getValues)
        {
            List<string> keyConditions = new List<string>();
            List<string> assignments = new List<string>();
            List<string> parameterNames = new List<string>();
            // For MIG_MASKS_SEGMENTS (keyCount 2), this builds WHERE mask = @mask AND sgno =
            // @sgno, an INSERT of all ten columns plus updt, and an UPDATE that sets the other
            // eight plus updt. Key columns appear only in the WHERE, so an update finds its row by
            // the row's current key values.
            for (int i = 0; i < columns.Length; i++)
            {
                parameterNames.Add("@" + columns[i]);
                if (i < keyCount)
                    keyConditions.Add(columns[i] + " = @" + columns[i]);
                else
                    assignments.Add(columns[i] + " = @" + columns[i]);
            }
            string whereClause = " WHERE " + string.Join(" AND ", keyConditions);
            string deleteRowSql = "DELETE FROM " + tableName + whereClause;
            string insertRowSql = "INSERT INTO " + tableName + " (" + string.Join(",", columns) + ",updt) VALUES (" + string.Join(",", parameterNames) + ",SYSUTCDATETIME())";
            string updateRowSql = "UPDATE " + tableName + " SET " + string.Join(",", assignments) + ",updt = SYSUTCDATETIME()" + whereClause;

            // Deleted rows are collected here rather than removed, because removing from rows
            // inside the foreach would throw, and because removal has to wait for the commit.
            List<BasePropertyChanged> deletedRows = new List<BasePropertyChanged>();
            foreach (BasePropertyChanged row in rows)
            {
                // A row counts as new when either flag says so.
                bool isNew = row.IsNew || row.RecordStatus == RecordStatus.New;
                string sqlQuery = null;
                if (row.RecordStatus == RecordStatus.Deleted)
                {
                    deletedRows.Add(row);
                    // A new row that was never saved has nothing to delete.
                    if (isNew)
                        continue;
                    sqlQuery = deleteRowSql;
                }
                else if (isNew)
                {
                    sqlQuery = insertRowSql;
                }
                else if (row.RecordStatus == RecordStatus.Modified)
                {
                    sqlQuery = updateRowSql;
                }
                else
                {
                    // Rows with any other status, such as NotModified or NoChange, are left alone.
                    continue;
                }

                // Every column is bound as VarChar for every statement, including the delete,
                // which uses only the key parameters. A null value becomes SQL NULL through
                // DBNull.Value.
                SqlCommand cmd = new SqlCommand(sqlQuery, conn, trans);
                object[] values = getValues(row);
                for (int i = 0; i < columns.Length; i++)
                {
                    cmd.Parameters.Add(parameterNames[i], SqlDbType.VarChar).Value = values[i] ?? DBNull.Value;
                }
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                // Each lambda keeps its own row, because the foreach variable is a new variable on
                // each pass. A Deleted row that ran a DELETE gets this reset first and then the
                // removal queued below.
                afterCommit.Add(() => { row.IsNew = false; row.RecordStatus = RecordStatus.NotModified; });
            }
            foreach (BasePropertyChanged row in deletedRows)
            {
                afterCommit.Add(() => rows.Remove(row));
            }
        }

        /// <summary>
        /// The numeric code of a condition operator (str_oper), as the generating procedures
        /// stored it beside the same text in the conditions already loaded (mask, sync-rule and
        /// security-rule conditions). An operator that none of them uses has no known code: the
        /// save stops with that message and nothing is committed.
        /// </summary>
        private string ResolveOperator(string str_oper)
        {
            // The known pairs are rebuilt on every call from the current contents of three
            // collections: mask conditions, then sync-rule conditions, then security-rule
            // conditions. The first pair whose text matches wins.
            List<KeyValuePair<string, string>> knownOperators = new List<KeyValuePair<string, string>>();
            foreach (MigMaskCondition condition in MigMaskConditionColl)
                knownOperators.Add(new KeyValuePair<string, string>(condition.str_oper, condition.oper));
            foreach (MigSyncRules condition in MigSyncRulesColl)
                knownOperators.Add(new KeyValuePair<string, string>(condition.str_oper, condition.oper));
            foreach (MigSecurityRuleCondition condition in MigSecRulesConditionColl)
                knownOperators.Add(new KeyValuePair<string, string>(condition.str_oper, condition.oper));

            foreach (KeyValuePair<string, string> knownOperator in knownOperators)
            {
                // Pairs with a blank code are skipped. Text is compared after trimming and
                // ignoring case, so " <> " matches "<>", and a null on either side reads as "".
                if (!string.IsNullOrWhiteSpace(knownOperator.Value) && string.Compare((knownOperator.Key ?? "").Trim(), (str_oper ?? "").Trim(), true) == 0)
                {
                    return knownOperator.Value;
                }
            }
            throw new InvalidOperationException(String.Format("The operator '{0}' has no known code: no loaded condition uses it.", str_oper));
        }

        #endregion
    }
}
