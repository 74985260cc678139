/*
 * Builds the main window. It reads the application settings and uses UsageMode to decide which
 * tabs stay visible and which editing controls stay enabled. It then creates and initializes the
 * view model, copies the stored connection details into the connection inputs, and gives every
 * data grid its ItemsSource. List-level grids bind straight to collections on the view model.
 * Detail grids bind to the window-owned ObservableCollection fields declared here, which start
 * empty and are not filled by this constructor. The steps must run in order: controls exist only
 * after InitializeComponent, the view model must be initialized before its collections and
 * SettingsManager are read, and the Analysis block runs last so its choices override the earlier
 * ones.
 */
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindow : Window
    {
        public ContextualHelpManager ContextualHelpManager = new ContextualHelpManager();

        /// <summary>
        /// Each of these fields feeds exactly one detail grid in the constructor. They are created
        /// by field initializers, so they already exist when the constructor body assigns them as
        /// ItemsSource. Because ObservableCollection raises change notifications, adding or
        /// removing items refreshes the bound grid without reassigning ItemsSource. The element
        /// type is object, so any row type can be held.
        /// </summary>
        public ObservableCollection<object> StandardTab_SourceListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTab_SourceTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTab_LogicalObjectsAttrsListSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_LogicalObjectsAttrsListSubsetColl = new ObservableCollection<object>();
        /// <summary>
        /// Bound to the grid named tctable, while the neighbouring tctableinfo grid binds to a
        /// view-model collection instead.
        /// </summary>
        public ObservableCollection<object> TcTablesTab_SubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTab_TargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardTab_TargetTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardListValuesMappingTab_ListValueMappingSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardListValuesMappingTab_TargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardFieldsMappingTab_ProvFieldsMappingSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> StandardFieldsMappingTab_SourceTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> MigProfileTab_IxmebexLnFieldMappingRulesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableCustomSourceListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableStandardSourceListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableCustomTargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableStandardTargetListValuesSubsetColl = new ObservableCollection<object>();
        /// <summary>
        /// The NewlyAdded and Missing collections below hold values and fields for the Custom tab's
        /// newly-added and missing list types and tables. Each one pairs with the matching
        /// view-model list or table collection.
        /// </summary>
        public ObservableCollection<object> CustomTab_NewlyAddedCustomSourceListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_MissingSourceListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_NewlyAddedCustomTargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_MissingTargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableCustomSourceTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableStandardSourceTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableCustomTargetTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_AvailableStandardTargetTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_NewlyAddedCustomSourceTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_NewlyAddedCustomTargetTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_MissingSourceTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_MissingTargetTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_TargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomTab_TargetTableFieldsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomListValuesMappingTab_ListValueMappingSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomListValuesMappingTab_TargetListValuesSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomFieldsMappingTab_ProvFieldsMappingSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> CustomFieldsMappingTab_SourceTableFieldsSubsetColl = new ObservableCollection<object>();
        /// <summary>
        /// The mask collections feed the detail grids around MasksTable: MigMasksTable,
        /// MigMaskSegmentsTable, MigMaskConditionsTable, ProjMasksTable and MigMaskNextKeysTable,
        /// in that order.
        /// </summary>
        public ObservableCollection<object> MigMaskSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskSegmentSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskConditionSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> ProjMaskSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> MigMaskNextKeySubsetColl = new ObservableCollection<object>();
        /// <summary>
        /// Detail collection for SecurityRulesConditionsTable, whose master grid SecurityRulesTable
        /// binds to ViewModel.MigSecRulesColl.
        /// </summary>
        public ObservableCollection<object> MigSecRulesConditionSubsetColl = new ObservableCollection<object>();

        /// <summary>
        /// The constructor runs three phases in fixed order: settings-driven visibility and
        /// enabling, then view-model setup with bindings, then the Analysis-mode override.
        /// </summary>
        public MainWindow()
        {
            // Creates the controls named in the XAML. Every control reference below depends on
            // this call running first.
            InitializeComponent();

            // AppSettings comes from the application configuration file. Get returns null for a
            // missing key, so an absent flag never equals "1" and leaves its default behaviour in
            // place.
            NameValueCollection appSettings = ConfigurationManager.AppSettings;
            // UsageMode is kept on the window and checked again at the end of the constructor for
            // Analysis mode.
            UsageMode = appSettings.Get("UsageMode");
            // The comparison ignores case, so "standard" and "STANDARD" both count. A null or
            // missing UsageMode compares unequal, so it counts as non-standard. "Analysis" is also
            // non-standard, so in that mode both non-standard blocks and the Analysis block apply.
            bool isStandardMode = string.Compare(UsageMode, "Standard", true) == 0;

            // Outside standard mode, the Standard database tab is hidden and every edit, save,
            // generate and delete button on the four standard mapping tabs is disabled. The
            // mapping grids are still bound below, so their contents remain visible.
            if (!isStandardMode)
            {
                // Selection moves to index 1, the second item of Database_TabControl, in the same
                // step that collapses Database_TabItem_Standard.
                Database_TabControl.SelectedIndex = 1;
                Database_TabItem_Standard.Visibility = Visibility.Collapsed;

                StandardListTypesMappingTab_DefineMappingButton.IsEnabled = false;
                StandardListTypesMappingTab_SaveAsXMLButton.IsEnabled = false;
                StandardListTypesMappingTab_DeleteButton.IsEnabled = false;

                StandardListValuesMappingTab_MapValueIDToConstantButton.IsEnabled = false;
                StandardListValuesMappingTab_ClearMappingButton.IsEnabled = false;
                StandardListValuesMappingTab_MapBySequenceButton.IsEnabled = false;
                StandardListValuesMappingTab_SaveAsXMLButton.IsEnabled = false;
                StandardListValuesMappingTab_GenerateEnumMappingScriptsButton.IsEnabled = false;

                StandardTablesMappingTab_ClearTableMappingButton.IsEnabled = false;
                StandardTablesMappingTab_MapSourceTableToTargetTableButton.IsEnabled = false;
                StandardTablesMappingTab_SaveAsXMLButton.IsEnabled = false;
                StandardTablesMappingTab_ExportCommentsToXMLButton.IsEnabled = false;

                StandardFieldsMappingTab_SaveAsXMLButton.IsEnabled = false;
                StandardFieldsMappingTab_ClearFieldMappingButton.IsEnabled = false;
                StandardFieldsMappingTab_MapFieldButton.IsEnabled = false;
                StandardFieldsMappingTab_GuessFieldsMappingButton.IsEnabled = false;
            }

            // In non-standard mode the IXMEBEX connection tab is hidden whatever
            // "HideDCADBConnectionTab" says. In standard mode only the exact value "1" hides it.
            if (appSettings.Get("HideDCADBConnectionTab") == "1" || !isStandardMode)
                Database_TabItem_IXMEBEX.Visibility = Visibility.Collapsed;

            // Like the other Hide flags, only the exact string "1" hides the tab. Values such as
            // "true", "yes" or " 1" leave it visible. This flag applies in every mode.
            if (appSettings.Get("HideMigrationProfileTab") == "1")
                Standard_TabItem_MigrationProfile.Visibility = Visibility.Collapsed;

            // Same exact-"1" rule, applied in every mode.
            if (appSettings.Get("HideLogicalDefsTab") == "1")
                Standard_TabItem_LogicalObjDefs.Visibility = Visibility.Collapsed;

            // Takes effect only outside standard mode. With UsageMode "Standard" and
            // HideStandardTab "1", the condition is true && false, so TabItem_Standard stays
            // visible.
            if (appSettings.Get("HideStandardTab") == "1" && !isStandardMode)
                TabItem_Standard.Visibility = Visibility.Collapsed;

            // Unlike the flags above, this assigns Visibility in both branches, so it overrides
            // whatever the markup set. In Analysis mode the tab is collapsed again later, whatever
            // this flag says.
            TabItem_TasksToDo.Visibility = appSettings.Get("HideTasksToDoTab") == "1"
                ? Visibility.Collapsed
                : Visibility.Visible;

            // Contextual help is opt-in: it is shown only when the value is exactly "1", and a
            // missing key hides it.
            ContextualHelp_ExpanderControl.Visibility = appSettings.Get("ShowContextualHelp") == "1"
                ? Visibility.Visible
                : Visibility.Collapsed;

            // Outside standard mode, the standard-source and DCADB connection inputs, their set
            // and test buttons, and their export buttons are disabled. The custom database inputs
            // stay enabled. The disabled boxes are still filled with stored values below, so they
            // show the current settings read-only.
            if (!isStandardMode)
            {
                StandardDB_Server_TextBox.IsEnabled = false;
                StandardDB_Username_TextBox.IsEnabled = false;
                StandardDB_UserPassword_TextBox.IsEnabled = false;
                StandardDB_Database_TextBox.IsEnabled = false;
                StandardDB_SetConnectionDetailsButton.IsEnabled = false;
                StandardDB_TestConnectionDetailsButton.IsEnabled = false;
                ExportStandardSourceListTypesButton.IsEnabled = false;
                ExportStandardSourceTablesListButton.IsEnabled = false;
                ExportStandardSourceObjectDefAndLinkDefListButton.IsEnabled = false;

                DCADB_Server_TextBox.IsEnabled = false;
                DCADB_Username_TextBox.IsEnabled = false;
                DCADB_UserPassword_TextBox.IsEnabled = false;
                DCADB_Database_TextBox.IsEnabled = false;
                DCADB_SetConnectionDetailsButton.IsEnabled = false;
                DCADB_TestConnectionDetailsButton.IsEnabled = false;
                ExportIXMEBEXProfileAsXmlList.IsEnabled = false;
            }

            // Dialog is assigned before Initialize runs, so the view model already holds its
            // reference to this window during initialization. Everything below reads collections
            // and settings from the view model, so this block must stay ahead of the bindings.
            ViewModel = new MainWindowViewModel();
            ViewModel.Dialog = this;
            ViewModel.Initialize();
            // DataContext serves the XAML bindings. The explicit ItemsSource assignments that
            // follow are set in code in addition to it.
            DataContext = ViewModel;

            GeneralTab_TabsInformationTable.ItemsSource = ViewModel.TabsInfoListColl;

            // Connection settings
            StandardDB_Server_TextBox.Text = ViewModel.SettingsManager.StdSourceDB_Server;
            // Values are copied into the controls once. Nothing in this constructor writes later
            // edits back to SettingsManager.
            StandardDB_Username_TextBox.Text = ViewModel.SettingsManager.StdSourceDB_User;
            // Password fields are filled through the Password property rather than Text.
            StandardDB_UserPassword_TextBox.Password = ViewModel.SettingsManager.StdSourceDB_Password;
            StandardDB_Database_TextBox.Text = ViewModel.SettingsManager.StdSourceDB_Database;

            // The DCADB boxes are filled even when they were disabled above.
            DCADB_Server_TextBox.Text = ViewModel.SettingsManager.DCADB_Server;
            DCADB_Username_TextBox.Text = ViewModel.SettingsManager.DCADB_User;
            DCADB_UserPassword_TextBox.Password = ViewModel.SettingsManager.DCADB_Password;
            DCADB_Database_TextBox.Text = ViewModel.SettingsManager.DCADB_Database;

            // The custom database boxes are never disabled here, so they remain editable in every
            // mode.
            CustomDB_Server_TextBox.Text = ViewModel.SettingsManager.CustomSourceDB_Server;
            CustomDB_Username_TextBox.Text = ViewModel.SettingsManager.CustomSourceDB_User;
            CustomDB_UserPassword_TextBox.Password = ViewModel.SettingsManager.CustomSourceDB_Password;
            CustomDB_Database_TextBox.Text = ViewModel.SettingsManager.CustomSourceDB_Database;

            ComponentsTable.ItemsSource = ViewModel.ComponentsColl;

            // Standard tab
            StandardTab_SourceListTypes_Table.ItemsSource = ViewModel.StandardSourceListColl;
            // Pattern for the Standard tab: each list or table grid binds to a view-model
            // collection, and the grid beside it showing values, fields or attributes binds to a
            // window-owned subset collection.
            StandardTab_SourceListValues_Table.ItemsSource = StandardTab_SourceListValuesSubsetColl;
            StandardTab_SourceTablesList_Table.ItemsSource = ViewModel.StandardSourceTablesColl;
            StandardTab_SourceTableFieldsList_Table.ItemsSource = StandardTab_SourceTableFieldsSubsetColl;
            StandardTab_SourceLogicalObjectsList_Table.ItemsSource = ViewModel.StandardSourceLogicalObjectDefsColl;
            StandardTab_SourceLogicalObjectsAttrsList_Table.ItemsSource = StandardTab_LogicalObjectsAttrsListSubsetColl;
            StandardTab_TargetListTypes_Table.ItemsSource = ViewModel.StandardTargetListColl;
            StandardTab_TargetListValues_Table.ItemsSource = StandardTab_TargetListValuesSubsetColl;
            StandardTab_TargetTablesList_Table.ItemsSource = ViewModel.StandardTargetTablesColl;
            StandardTab_TargetTableFieldsList_Table.ItemsSource = StandardTab_TargetTableFieldsSubsetColl;

            // Standard mapping tabs
            StandardListTypesMappingTab_SourceListTypes_Table.ItemsSource = ViewModel.StandardSourceListColl;
            StandardListTypesMappingTab_TargetListTypes_Table.ItemsSource = ViewModel.StandardTargetListColl;
            StandardListTypesMappingTab_ListTypesMapping_Table.ItemsSource = ViewModel.StandardListMappingColl;
            // StandardListMappingColl drives both the list-types mapping grid and the master grid
            // of the list-values mapping tab.
            StandardListValuesMappingTab_ListMapping_Table.ItemsSource = ViewModel.StandardListMappingColl;
            StandardListValuesMappingTab_SourceListValuesMapping_Table.ItemsSource = StandardListValuesMappingTab_ListValueMappingSubsetColl;
            StandardListValuesMappingTab_TargetListValues_Table.ItemsSource = StandardListValuesMappingTab_TargetListValuesSubsetColl;
            // StandardTablesMappingColl is shared by the tables-mapping grid and the
            // fields-mapping master grid. StandardSourceTablesColl is shared with the Standard
            // tab.
            StandardTablesMappingTab_ProvTablesMapping_Table.ItemsSource = ViewModel.StandardTablesMappingColl;
            StandardTablesMappingTab_SourceTablesList_Table.ItemsSource = ViewModel.StandardSourceTablesColl;
            StandardFieldsMappingTab_ProvTablesMapping_Table.ItemsSource = ViewModel.StandardTablesMappingColl;
            StandardFieldsMappingTab_ProvFieldsMapping_Table.ItemsSource = StandardFieldsMappingTab_ProvFieldsMappingSubsetColl;
            StandardFieldsMappingTab_SourceFieldsList_Table.ItemsSource = StandardFieldsMappingTab_SourceTableFieldsSubsetColl;

            // Migration profile tab
            MigProfileTab_IXMEBEXLnTablesList_Table.ItemsSource = ViewModel.IXMEBEXTablesManager.IxmebexLnTableColl;
            // The fields table is fed from a window-owned subset collection, unlike the tables
            // list and libraries, which bind straight to collections held by IXMEBEXTablesManager.
            MigProfileTab_IXMEBEXLnFields_Table.ItemsSource = MigProfileTab_IxmebexLnFieldMappingRulesSubsetColl;
            // Libraries bind to IXMEBEXTablesManager directly, like the tables list above.
            MigProfileTab_Libraries_Table.ItemsSource = ViewModel.IXMEBEXTablesManager.IxmebexLibraryColl;

            // Custom tab: list types
            CustomTab_AvailableCustomSourceListTypes_Table.ItemsSource = ViewModel.AvailableCustomSourceListColl;
            CustomTab_AvailableCustomSourceListValues_Table.ItemsSource = CustomTab_AvailableCustomSourceListValuesSubsetColl;
            CustomTab_AvailableStandardSourceListValues_Table.ItemsSource = CustomTab_AvailableStandardSourceListValuesSubsetColl;
            CustomTab_NewlyAddedCustomSourceListTypes_Table.ItemsSource = ViewModel.NewlyAddedCustomSourceListColl;
            CustomTab_NewlyAddedCustomSourceListValues_Table.ItemsSource = CustomTab_NewlyAddedCustomSourceListValuesSubsetColl;
            // The missing list types come from MissingStandardSourceListColl, and their values
            // come from CustomTab_MissingSourceListValuesSubsetColl.
            CustomTab_MissingSourceListTypes_Table.ItemsSource = ViewModel.MissingStandardSourceListColl;
            CustomTab_MissingStandardSourceListValues_Table.ItemsSource = CustomTab_MissingSourceListValuesSubsetColl;
            CustomTab_AvailableCustomTargetListTypes_Table.ItemsSource = ViewModel.AvailableCustomTargetListColl;
            CustomTab_AvailableCustomTargetListValues_Table.ItemsSource = CustomTab_AvailableCustomTargetListValuesSubsetColl;
            CustomTab_AvailableStandardTargetListValues_Table.ItemsSource = CustomTab_AvailableStandardTargetListValuesSubsetColl;
            CustomTab_NewlyAddedCustomTargetListTypes_Table.ItemsSource = ViewModel.NewlyAddedCustomTargetListColl;
            CustomTab_NewlyAddedCustomTargetListValues_Table.ItemsSource = CustomTab_NewlyAddedCustomTargetListValuesSubsetColl;
            CustomTab_MissingTargetListTypes_Table.ItemsSource = ViewModel.MissingStandardTargetListColl;
            CustomTab_MissingStandardTargetListValues_Table.ItemsSource = CustomTab_MissingTargetListValuesSubsetColl;

            // Custom tab: tables
            CustomTab_AvailableCustomSourceTablesList_Table.ItemsSource = ViewModel.AvailableCustomSourceTablesColl;
            CustomTab_AvailableCustomSourceTableFields_Table.ItemsSource = CustomTab_AvailableCustomSourceTableFieldsSubsetColl;
            CustomTab_AvailableStandardSourceTableFields_Table.ItemsSource = CustomTab_AvailableStandardSourceTableFieldsSubsetColl;
            CustomTab_NewlyAddedCustomSourceTablesList_Table.ItemsSource = ViewModel.NewlyAddedCustomSourceTablesColl;
            CustomTab_NewlyAddedCustomSourceTableFields_Table.ItemsSource = CustomTab_NewlyAddedCustomSourceTableFieldsSubsetColl;
            CustomTab_MissingSourceTablesList_Table.ItemsSource = ViewModel.MissingStandardSourceTablesColl;
            CustomTab_MissingStandardSourceTableFields_Table.ItemsSource = CustomTab_MissingSourceTableFieldsSubsetColl;
            // Custom source logical objects use the same master/detail split as the standard
            // logical objects grid.
            CustomTab_SourceLogicalObjectsList_Table.ItemsSource = ViewModel.CustomSourceLogicalObjectDefsColl;
            CustomTab_SourceLogicalObjectsAttrsList_Table.ItemsSource = CustomTab_LogicalObjectsAttrsListSubsetColl;
            CustomTab_AvailableCustomTargetTablesList_Table.ItemsSource = ViewModel.AvailableCustomTargetTablesColl;
            CustomTab_AvailableCustomTargetTableFields_Table.ItemsSource = CustomTab_AvailableCustomTargetTableFieldsSubsetColl;
            CustomTab_AvailableStandardTargetTableFields_Table.ItemsSource = CustomTab_AvailableStandardTargetTableFieldsSubsetColl;
            CustomTab_NewlyAddedCustomTargetTablesList_Table.ItemsSource = ViewModel.NewlyAddedCustomTargetTablesColl;
            CustomTab_NewlyAddedCustomTargetTableFields_Table.ItemsSource = CustomTab_NewlyAddedCustomTargetTableFieldsSubsetColl;
            CustomTab_MissingTargetTablesList_Table.ItemsSource = ViewModel.MissingStandardTargetTablesColl;
            CustomTab_MissingStandardTargetTableFields_Table.ItemsSource = CustomTab_MissingTargetTableFieldsSubsetColl;

            // Custom mapping tabs
            CustomListTypesMappingTab_SourceListTypes_Table.ItemsSource = ViewModel.CustomSourceListColl;
            CustomListTypesMappingTab_TargetListTypes_Table.ItemsSource = ViewModel.CustomTargetListColl;
            CustomListTypesMappingTab_ListTypesMapping_Table.ItemsSource = ViewModel.CustomListMappingColl;
            CustomListValuesMappingTab_ListMapping_Table.ItemsSource = ViewModel.CustomListMappingColl;
            CustomListValuesMappingTab_SourceListValuesMapping_Table.ItemsSource = CustomListValuesMappingTab_ListValueMappingSubsetColl;
            CustomListValuesMappingTab_TargetListValues_Table.ItemsSource = CustomListValuesMappingTab_TargetListValuesSubsetColl;
            CustomTablesMappingTab_ProvTablesMapping_Table.ItemsSource = ViewModel.CustomTablesMappingColl;
            CustomTablesMappingTab_SourceTablesList_Table.ItemsSource = ViewModel.CustomSourceTablesColl;
            CustomFieldsMappingTab_ProvTablesMapping_Table.ItemsSource = ViewModel.CustomTablesMappingColl;
            CustomFieldsMappingTab_ProvFieldsMapping_Table.ItemsSource = CustomFieldsMappingTab_ProvFieldsMappingSubsetColl;
            CustomFieldsMappingTab_SourceFieldsList_Table.ItemsSource = CustomFieldsMappingTab_SourceTableFieldsSubsetColl;

            // Corrections, rules and masks
            TextsFieldsQueriesTable.ItemsSource = ViewModel.TextFieldsQueriesColl;
            UserNamesCorrectionTable.ItemsSource = ViewModel.MigUserMapColl;
            DocTypesCorrectionTable.ItemsSource = ViewModel.MigDocTypeColl;
            FolderTypesCorrectionTable.ItemsSource = ViewModel.MigFolderTypeColl;
            RouteSystemCorrectionTable.ItemsSource = ViewModel.MigRouteSysCommandColl;
            EORouteSystemCorrectionTable.ItemsSource = ViewModel.MigEORouteSysCommandColl;
            RouteStepDataCorrectionTable.ItemsSource = ViewModel.MigRouteStepColl;
            EORouteStepDataCorrectionTable.ItemsSource = ViewModel.MigEORouteStepColl;
            // tctable is fed by a window-owned subset, while tctableinfo further down uses
            // ViewModel.TcTablesInfoListColl.
            tctable.ItemsSource = TcTablesTab_SubsetColl;
            PreChecksTable.ItemsSource = ViewModel.PreChecksColl;
            PreConversionsTable.ItemsSource = ViewModel.PreConversionOperationsColl;
            MappingRulesTable.ItemsSource = ViewModel.MappingRulesColl;
            // MasksTable binds to the view model, while the mask detail grids that follow bind to
            // window-owned subsets.
            MasksTable.ItemsSource = ViewModel.MaskColl;
            MigMasksTable.ItemsSource = MigMaskSubsetColl;
            MigMaskSegmentsTable.ItemsSource = MigMaskSegmentSubsetColl;
            MigMaskConditionsTable.ItemsSource = MigMaskConditionSubsetColl;
            ProjMasksTable.ItemsSource = ProjMaskSubsetColl;
            MigMaskNextKeysTable.ItemsSource = MigMaskNextKeySubsetColl;
            SyncRulesTable.ItemsSource = ViewModel.SyncRulesColl;
            MigSyncRulesTable.ItemsSource = ViewModel.MigSyncRulesColl;
            // Security rules form a master/detail pair with SecurityRulesConditionsTable.
            SecurityRulesTable.ItemsSource = ViewModel.MigSecRulesColl;
            SecurityRulesConditionsTable.ItemsSource = MigSecRulesConditionSubsetColl;
            VaultsTable.ItemsSource = ViewModel.MigVaultsColl;
            TasksToDoTable.ItemsSource = ViewModel.TasksToDoColl;

            // Stretch lets the busy indicator grid fill its container in both directions.
            IsBusy_Grid.HorizontalAlignment = HorizontalAlignment.Stretch;
            IsBusy_Grid.VerticalAlignment = VerticalAlignment.Stretch;

            tctableinfo.ItemsSource = ViewModel.TcTablesInfoListColl;
            SettingsTable.ItemsSource = ViewModel.MigSettingsColl;

            // Runs last, so it overrides earlier choices: with UsageMode "analysis" (any case),
            // TasksToDo and Standard are collapsed even when their Hide flags are not "1". The
            // non-standard blocks above have already run by this point.
            if (string.Compare(UsageMode, "Analysis", true) == 0)
            {
                // Selection moves to index 1 of tabControl1 and the tab strip moves to the top, in
                // the same step that collapses TabItem_General and the other tabs.
                tabControl1.SelectedIndex = 1;
                tabControl1.TabStripPlacement = Dock.Top;
                TabItem_General.Visibility = Visibility.Collapsed;
                TabItem_Settings.Visibility = Visibility.Collapsed;
                TabItem_Standard.Visibility = Visibility.Collapsed;
                TabItem_TextFields.Visibility = Visibility.Collapsed;
                TabItem_MetaDataTab.Visibility = Visibility.Collapsed;
                TabItem_Vaults.Visibility = Visibility.Collapsed;
                TabItem_PreCorrections_I.Visibility = Visibility.Collapsed;
                TabItem_PreCorrections_II.Visibility = Visibility.Collapsed;
                TabItem_PreconvOperations.Visibility = Visibility.Collapsed;
                TabItem_ExportAsXML.Visibility = Visibility.Collapsed;
                TabItem_tcTables.Visibility = Visibility.Collapsed;
                TabItem_TasksToDo.Visibility = Visibility.Collapsed;
            }
        }
    }
}
