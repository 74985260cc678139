/*
 * Builds the window's whole visual tree in code: every tab, table, button, text box and the help
 * panel are created, wired to their event handlers and nested into one layout, then set as the
 * window's content. InitializeComponent creates each control and stores it in a field, then passes
 * those instances to small static helpers. NewButton, NewCheckBox and NewTable attach a handler
 * when one is given. NewTabItem, NewTabControl and AddTabItems build the tab hierarchy. ButtonBar,
 * StackRows and SideBySide arrange children horizontally, vertically or in equal columns. Every
 * field stays null until InitializeComponent has run.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Integration.Controls;
using Microsoft.Win32;
using System;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindow : Window
    {      
        /// <summary>
        /// Top-level tab strip; InitializeComponent subscribes TabControl1_SelectionChanged when
        /// creating it and fills it with nineteen tab items. Each field below is assigned only
        /// inside InitializeComponent, so code that reads one before that call gets null.
        /// </summary>
        internal TabControl tabControl1;
        /// <summary>
        /// Hosts General_TabControl and ShowContextualHelpCheckBox stacked vertically; StackRows
        /// gives the tab control a star row and the checkbox an Auto row.
        /// </summary>
        internal TabItem TabItem_General;
        internal TabControl General_TabControl;
        internal TabItem General_TabItem_TabsDetails;
        internal Button GeneralTab_AddTabsInfoButton;
        internal Button GeneralTab_SaveTabsInfoButton;
        /// <summary>
        /// Created with a null selection handler, so selecting rows here raises nothing wired in
        /// this layout.
        /// </summary>
        internal Integration.Controls.Table GeneralTab_TabsInformationTable;
        internal CheckBox ShowContextualHelpCheckBox;
        internal TabItem TabItem_Database;
        internal TabControl Database_TabControl;
        internal TabItem Database_TabItem_Standard;
        /// <summary>
        /// Server, username, password and database inputs each take their own Auto-height row,
        /// above two rows of action buttons.
        /// </summary>
        internal TextBox StandardDB_Server_TextBox;
        internal TextBox StandardDB_Username_TextBox;
        /// <summary>
        /// A PasswordBox rather than a TextBox, so its value is read through the PasswordBox API
        /// rather than a Text property.
        /// </summary>
        internal PasswordBox StandardDB_UserPassword_TextBox;
        internal TextBox StandardDB_Database_TextBox;
        internal Button StandardDB_SetConnectionDetailsButton;
        internal Button StandardDB_TestConnectionDetailsButton;
        internal Button ExportStandardSourceListTypesButton;
        internal Button ExportStandardSourceTablesListButton;
        internal Button ExportStandardSourceObjectDefAndLinkDefListButton;
        internal Button GenerateStandardTablesMappingListButton;
        internal Button UpdateStandardListTypesMappingButton;
        internal Button UpdateStandardTablesMappingButton;
        internal TabItem Database_TabItem_Custom;
        internal TextBox CustomDB_Server_TextBox;
        internal TextBox CustomDB_Username_TextBox;
        internal PasswordBox CustomDB_UserPassword_TextBox;
        internal TextBox CustomDB_Database_TextBox;
        internal Button CustomDB_SetConnectionDetailsButton;
        internal Button CustomDB_TestConnectionDetailsButton;
        internal Button ExportCustomSourceListTypesButton;
        internal Button ExportCustomSourceTablesListButton;
        internal Button ExportCustomSourceObjectDefAndLinkDefListButton;
        internal Button GenerateCustomListTypesMappingListButton;
        internal Button GenerateCustomTablesMappingListButton;
        internal Button UpdateCustomListTypesMappingButton;
        internal Button UpdateCustomTablesMappingButton;
        /// <summary>
        /// Placed alone in a fourth button bar below the other Custom database buttons.
        /// </summary>
        internal Button SaveMetadataToDBButton;
        internal TabItem Database_TabItem_IXMEBEX;
        /// <summary>
        /// These connection inputs and buttons go into Database_TabItem_IXMEBEX, the third item of
        /// Database_TabControl.
        /// </summary>
        internal TextBox DCADB_Server_TextBox;
        internal TextBox DCADB_Username_TextBox;
        internal PasswordBox DCADB_UserPassword_TextBox;
        internal TextBox DCADB_Database_TextBox;
        internal Button DCADB_SetConnectionDetailsButton;
        internal Button DCADB_TestConnectionDetailsButton;
        internal Button ExportIXMEBEXProfileAsXmlList;
        internal TabItem TabItem_Components;
        internal Button ComponentsTab_AddNewComponentButton;
        internal Button ComponentsTab_UndoComponentsButton;
        internal Button ComponentsTab_SaveComponentsButton;
        internal Button ComponentsTab_CreateComponentsButton;
        internal Button ComponentsTab_ResetButton;
        internal Button ComponentsTab_DeleteComponentsButton;
        /// <summary>
        /// Its Text is bound to the path "ComponentsProgressInfo" on the inherited DataContext; if
        /// that property is absent, WPF leaves the text empty instead of throwing.
        /// </summary>
        internal TextBlock ComponentsProgressTextblock;
        internal Integration.Controls.Table ComponentsTable;
        internal TabItem TabItem_Settings;
        internal Button SettingsTab_AddNewButton;
        internal Button SettingsTab_DeleteButton;
        internal Button SettingsTab_GenerateButton;
        internal Button SettingsTab_LoadButton;
        internal Button SettingsTab_SaveButton;
        internal Integration.Controls.Table SettingsTable;
        internal TextBox SettingsTab_CommentsTextBox;
        internal TabItem TabItem_Standard;
        internal TabControl Standard_TabControl;
        internal TabItem Standard_TabItem_SourceListTypes;
        /// <summary>
        /// Only the types table gets a selection handler; the values table beside it is created
        /// with none.
        /// </summary>
        internal Integration.Controls.Table StandardTab_SourceListTypes_Table;
        internal Integration.Controls.Table StandardTab_SourceListValues_Table;
        internal TabItem Standard_TabItem_SourceTables;
        internal Integration.Controls.Table StandardTab_SourceTablesList_Table;
        internal Integration.Controls.Table StandardTab_SourceTableFieldsList_Table;
        internal TabItem Standard_TabItem_LogicalObjDefs;
        internal Integration.Controls.Table StandardTab_SourceLogicalObjectsList_Table;
        internal Integration.Controls.Table StandardTab_SourceLogicalObjectsAttrsList_Table;
        internal TabItem Standard_TabItem_TargetListTypes;
        internal Integration.Controls.Table StandardTab_TargetListTypes_Table;
        internal Integration.Controls.Table StandardTab_TargetListValues_Table;
        internal TabItem Standard_TabItem_TargetTables;
        internal Integration.Controls.Table StandardTab_TargetTablesList_Table;
        internal Integration.Controls.Table StandardTab_TargetTableFieldsList_Table;
        internal TabItem Standard_TabItem_ListTypesMapping;
        internal Integration.Controls.Table StandardListTypesMappingTab_SourceListTypes_Table;
        internal Integration.Controls.Table StandardListTypesMappingTab_TargetListTypes_Table;
        /// <summary>
        /// Sits in its own Auto row between the side-by-side source/target tables and the mapping
        /// table.
        /// </summary>
        internal Button StandardListTypesMappingTab_DefineMappingButton;
        internal Integration.Controls.Table StandardListTypesMappingTab_ListTypesMapping_Table;
        internal Button StandardListTypesMappingTab_SaveAsXMLButton;
        internal Button StandardListTypesMappingTab_DeleteButton;
        internal TabItem Standard_TabItem_ListValuesMapping;
        internal Integration.Controls.Table StandardListValuesMappingTab_ListMapping_Table;
        internal Integration.Controls.Table StandardListValuesMappingTab_SourceListValuesMapping_Table;
        internal Integration.Controls.Table StandardListValuesMappingTab_TargetListValues_Table;
        internal Button StandardListValuesMappingTab_MapValueIDToConstantButton;
        internal Button StandardListValuesMappingTab_ClearMappingButton;
        internal Button StandardListValuesMappingTab_MapBySequenceButton;
        internal Button StandardListValuesMappingTab_SaveAsXMLButton;
        internal Button StandardListValuesMappingTab_GenerateEnumMappingScriptsButton;
        internal TabItem Standard_TabItem_ProvTablesMapping;
        internal Integration.Controls.Table StandardTablesMappingTab_ProvTablesMapping_Table;
        internal Integration.Controls.Table StandardTablesMappingTab_SourceTablesList_Table;
        internal Button StandardTablesMappingTab_ClearTableMappingButton;
        internal Button StandardTablesMappingTab_MapSourceTableToTargetTableButton;
        internal TextBox StandardTablesMappingTab_CommentsTextBox;
        internal Button StandardTablesMappingTab_SaveAsXMLButton;
        internal Button StandardTablesMappingTab_ExportCommentsToXMLButton;
        internal TabItem Standard_TabItem_ProvFieldsMapping;
        internal Integration.Controls.Table StandardFieldsMappingTab_ProvTablesMapping_Table;
        internal Integration.Controls.Table StandardFieldsMappingTab_ProvFieldsMapping_Table;
        internal Integration.Controls.Table StandardFieldsMappingTab_SourceFieldsList_Table;
        internal Button StandardFieldsMappingTab_SaveAsXMLButton;
        internal Button StandardFieldsMappingTab_ClearFieldMappingButton;
        internal Button StandardFieldsMappingTab_MapFieldButton;
        internal Button StandardFieldsMappingTab_GuessFieldsMappingButton;
        internal TabItem Standard_TabItem_MigrationProfile;
        /// <summary>
        /// Left column of the migration-profile tab; the right column stacks
        /// Standard_TabControl_MigrationProfile over MigProfileTab_IXMEBEXLnFields_Table, and both
        /// get star rows of equal height.
        /// </summary>
        internal Integration.Controls.Table MigProfileTab_IXMEBEXLnTablesList_Table;
        internal TabControl Standard_TabControl_MigrationProfile;
        internal TabItem Standard_MigProfile_TabItem_Preconditions;
        internal TextBox MigProfileTab_Preconditions_TextBox;
        internal TabItem Standard_MigProfile_TabItem_VariablesIncludes;
        internal TextBox MigProfileTab_Variables_TextBox;
        internal TabItem Standard_MigProfile_TabItem_SourceTables;
        internal TextBox MigProfileTab_SourceTables_TextBox;
        internal TabItem Standard_MigProfile_TabItem_Body;
        internal TextBox MigProfileTab_Body_TextBox;
        internal TabItem Standard_MigProfile_TabItem_Libraries;
        internal Integration.Controls.Table MigProfileTab_Libraries_Table;
        /// <summary>
        /// Shares the Libraries tab half and half with MigProfileTab_Libraries_Table, because
        /// SideBySide makes equal columns.
        /// </summary>
        internal TextBox LibrariesFunctions_textBox;
        internal Integration.Controls.Table MigProfileTab_IXMEBEXLnFields_Table;
        internal TabItem TabItem_Customized;
        internal TabControl Customized_TabControl;
        internal TabItem Customized_TabItem_SourceListTypes;
        internal TabControl Customized_SourceListTypes_TabControl;
        internal TabItem Customized_TabItem_AvailableSourceListTypes;
        internal Integration.Controls.Table CustomTab_AvailableCustomSourceListTypes_Table;
        internal Integration.Controls.Table CustomTab_AvailableCustomSourceListValues_Table;
        internal Integration.Controls.Table CustomTab_AvailableStandardSourceListValues_Table;
        internal TabItem Customized_TabItem_NewlyAddedSourceListTypes;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomSourceListTypes_Table;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomSourceListValues_Table;
        internal TabItem Customized_TabItem_MissingSourceListTypes;
        internal Integration.Controls.Table CustomTab_MissingSourceListTypes_Table;
        internal Integration.Controls.Table CustomTab_MissingStandardSourceListValues_Table;
        internal TabItem Customized_TabItem_SourceTables;
        internal TabControl Customized_SourceTables_TabControl;
        internal TabItem Customized_TabItem_AvailableSourceTables;
        internal Integration.Controls.Table CustomTab_AvailableCustomSourceTablesList_Table;
        internal Integration.Controls.Table CustomTab_AvailableCustomSourceTableFields_Table;
        internal Integration.Controls.Table CustomTab_AvailableStandardSourceTableFields_Table;
        internal TabItem Customized_TabItem_NewlyAddedSourceTables;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomSourceTablesList_Table;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomSourceTableFields_Table;
        internal TabItem Customized_TabItem_MissingSourceTables;
        internal Integration.Controls.Table CustomTab_MissingSourceTablesList_Table;
        internal Integration.Controls.Table CustomTab_MissingStandardSourceTableFields_Table;
        /// <summary>
        /// Third item of Customized_TabControl, placed between the source-tables and
        /// target-list-types groups.
        /// </summary>
        internal TabItem CustomTab_Item_LogicalObjDefs;
        internal Integration.Controls.Table CustomTab_SourceLogicalObjectsList_Table;
        internal Integration.Controls.Table CustomTab_SourceLogicalObjectsAttrsList_Table;
        internal TabItem Customized_TabItem_TargetListTypes;
        internal TabControl Customized_TargetListTypes_TabControl;
        internal TabItem Customized_TabItem_AvailableTargetListTypes;
        internal Integration.Controls.Table CustomTab_AvailableCustomTargetListTypes_Table;
        internal Integration.Controls.Table CustomTab_AvailableCustomTargetListValues_Table;
        internal Integration.Controls.Table CustomTab_AvailableStandardTargetListValues_Table;
        internal TabItem Customized_TabItem_NewlyAddedTargetListTypes;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomTargetListTypes_Table;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomTargetListValues_Table;
        internal TabItem Customized_TabItem_MissingTargetListTypes;
        internal Integration.Controls.Table CustomTab_MissingTargetListTypes_Table;
        internal Integration.Controls.Table CustomTab_MissingStandardTargetListValues_Table;
        internal TabItem Customized_TabItem_TargetTablesList;
        internal TabControl Customized_TargetTables_TabControl;
        internal TabItem Customized_TabItem_AvailableTargetTables;
        internal Integration.Controls.Table CustomTab_AvailableCustomTargetTablesList_Table;
        internal Integration.Controls.Table CustomTab_AvailableCustomTargetTableFields_Table;
        internal Integration.Controls.Table CustomTab_AvailableStandardTargetTableFields_Table;
        internal TabItem Customized_TabItem_NewlyAddedTargetTables;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomTargetTablesList_Table;
        internal Integration.Controls.Table CustomTab_NewlyAddedCustomTargetTableFields_Table;
        internal TabItem Customized_TabItem_MissingTargetTables;
        internal Integration.Controls.Table CustomTab_MissingTargetTablesList_Table;
        internal Integration.Controls.Table CustomTab_MissingStandardTargetTableFields_Table;
        internal TabItem Customized_TabItem_ListTypesMapping;
        internal Integration.Controls.Table CustomListTypesMappingTab_SourceListTypes_Table;
        internal Integration.Controls.Table CustomListTypesMappingTab_TargetListTypes_Table;
        internal Button CustomListTypesMappingTab_DefineMappingButton;
        internal Integration.Controls.Table CustomListTypesMappingTab_ListTypesMapping_Table;
        internal Button CustomListTypesMappingTab_SaveAsXMLButton;
        internal Button CustomListTypesMappingTab_DeleteButton;
        internal TabItem Customized_TabItem_ListValuesMapping;
        internal Integration.Controls.Table CustomListValuesMappingTab_ListMapping_Table;
        internal Integration.Controls.Table CustomListValuesMappingTab_SourceListValuesMapping_Table;
        internal Integration.Controls.Table CustomListValuesMappingTab_TargetListValues_Table;
        internal Button CustomListValuesMappingTab_MapValueIDToConstantButton;
        internal Button CustomListValuesMappingTab_ClearMappingButton;
        internal Button CustomListValuesMappingTab_MapBySequenceButton;
        /// <summary>
        /// Only the customized list-values tab has this button; the Standard list-values button bar
        /// has no counterpart.
        /// </summary>
        internal Button CustomListValuesMappingTab_ReAdjustButton;
        internal Button CustomListValuesMappingTab_SaveAsXMLButton;
        internal Button CustomListValuesMappingTab_GenerateEnumMappingScriptsButton;
        internal TabItem Customized_TabItem_ProvTablesMapping;
        internal Integration.Controls.Table CustomTablesMappingTab_ProvTablesMapping_Table;
        internal Integration.Controls.Table CustomTablesMappingTab_SourceTablesList_Table;
        internal Button CustomTablesMappingTab_ClearTableMappingButton;
        internal Button CustomTablesMappingTab_MapSourceTableToTargetTableButton;
        internal TextBox CustomTablesMappingTab_CommentsTextBox;
        internal Button CustomTablesMappingTab_SaveAsXMLButton;
        internal Button CustomTablesMappingTab_ExportCommentsToXMLButton;
        internal TabItem Customized_TabItem_ProvFieldsMapping;
        internal Integration.Controls.Table CustomFieldsMappingTab_ProvTablesMapping_Table;
        internal Integration.Controls.Table CustomFieldsMappingTab_ProvFieldsMapping_Table;
        internal Integration.Controls.Table CustomFieldsMappingTab_SourceFieldsList_Table;
        internal Button CustomFieldsMappingTab_SaveAsXMLButton;
        internal Button CustomFieldsMappingTab_ClearFieldMappingButton;
        internal Button CustomFieldsMappingTab_MapFieldButton;
        internal Button CustomFieldsMappingTab_GuessFieldsMappingButton;
        internal TabItem TabItem_PreLoadedData;
        internal Button PreLoadedDataTab_RolesButton;
        internal Button PreLoadedDataTab_MasksButton;
        internal Integration.Controls.Table PreLoadedDataTable;
        internal TabItem TabItem_TextFields;
        internal Integration.Controls.Table TextsFieldsQueriesTable;
        internal TextBox TextFieldsTab_SqlQueryTextBox;
        internal Button GenerateTextFieldsQueriesListButton;
        internal Button ExportTextFieldsQueriesListButton;
        internal TabItem TabItem_MetaDataTab;
        internal Button MetaDataTab_SaveMetaDataToTablesButton;
        internal TabItem TabItem_Vaults;
        internal Button VaultsTab_GenerateVaultsButton;
        internal Button VaultsTab_LoadVaultsFromDBButton;
        /// <summary>
        /// Created without a selection handler; it fills the rest of the Vaults tab below its
        /// button bar.
        /// </summary>
        internal Integration.Controls.Table VaultsTable;
        internal TabItem TabItem_PreCorrections_I;
        internal TabControl InitialCorrections_TabControl;
        internal TabItem FixUsers_TabItem_Users;
        internal Integration.Controls.Table UserNamesCorrectionTable;
        internal Button FixUsersTab_GenerateUsersMappingInfoButton;
        internal Button FixUsersTab_LoadUsersMappingInfoFromDBButton;
        internal Button FixUsersTab_SaveUsersMappingInfoToDBButton;
        internal Button FixUsersTab_AutoGenerateButton;
        internal TabItem InitialCorrections_TabItem_DocTypes;
        internal Integration.Controls.Table DocTypesCorrectionTable;
        internal Button CorrectDocTypesTab_GenerateDocTypesInfoButton;
        internal Button CorrectDocTypesTab_LoadDocTypesInfoFromDBButton;
        internal Button CorrectDocTypesTab_SaveDocTypesInfoToDBButton;
        internal Button CorrectDocTypesTab_AutoGenerateButton;
        internal TabItem InitialCorrections_TabItem_FolderTypes;
        internal Integration.Controls.Table FolderTypesCorrectionTable;
        internal Button CorrectFolderTypesTab_GenerateFolderTypesInfoButton;
        internal Button CorrectFolderTypesTab_LoadFolderTypesInfoFromDBButton;
        internal Button CorrectFolderTypesTab_SaveFolderTypesInfoToDBButton;
        internal Button CorrectFolderTypesTab_AutoGenerateButton;
        internal TabItem InitialCorrection_TabItem_RouteSystem;
        internal Integration.Controls.Table RouteSystemCorrectionTable;
        internal Button FixRouteSysTab_GenerateInfoButton;
        internal Button FixRouteSysTab_LoadInfoFromDBButton;
        internal Button FixRouteSysTab_SaveInfoToDBButton;
        internal TabItem InitialCorrection_TabItem_EoRouteSystem;
        internal Integration.Controls.Table EORouteSystemCorrectionTable;
        internal Button FixEoRouteSysTab_GenerateInfoButton;
        internal Button FixEoRouteSysTab_LoadInfoFromDBButton;
        internal Button FixEoRouteSysTab_SaveInfoToDBButton;
        internal TabItem InitialCorrection_TabItem_RouteStepData;
        internal Integration.Controls.Table RouteStepDataCorrectionTable;
        internal Button FixRouteStepTab_GenerateInfoButton;
        internal Button FixRouteStepTab_LoadInfoFromDBButton;
        internal Button FixRouteStepTab_SaveInfoToDBButton;
        internal TabItem InitialCorrection_TabItem_EoRouteStepData;
        internal Integration.Controls.Table EORouteStepDataCorrectionTable;
        internal Button FixEORouteStepDataTab_GenerateInfoButton;
        internal Button FixEORouteStepDataTab_LoadInfoFromDBButton;
        internal Button FixEORouteStepDataTab_SaveInfoToDBButton;
        internal TabItem TabItem_PreCorrections_II;
        internal TabControl Corrections_TabControl;
        internal TabItem Corrections_TabItem_MappingRules;
        internal Button MappingRulesTab_GenerateMappingRulesButton;
        internal Button MappingRulesTab_LoadMappingRulesFromDBButton;
        internal Button MappingRulesTab_SaveMappingRulesToDBButton;
        internal Button MappingRulesTab_AddRuleButton;
        internal Button MappingRulesTab_DeleteRuleButton;
        internal Integration.Controls.Table MappingRulesTable;
        /// <summary>
        /// Starts empty here; as a Grid it receives a star row in StackRows and shares the right
        /// column's height with MappingRulesDetailsGrid.
        /// </summary>
        internal Grid MappingRulesHeaderGrid;
        internal Grid MappingRulesDetailsGrid;
        internal TabItem Corrections_TabItem_Masks;
        internal Button MasksTab_GenerateMasksButton;
        internal Button MasksTab_LoadMaskDefinitionsFromDBButton;
        internal Button MasksTab_SaveMaskDefinitionsToDBButton;
        internal Integration.Controls.Table MasksTable;
        internal TextBox MasksDbQueryTextBox;
        internal TabControl Corrections_TabControl_TargetMasks;
        internal TabItem Corrections_TabItem_TargetMask;
        internal Button MasksTab_AddMaskButton;
        internal Button MasksTab_DeleteButton;
        internal Integration.Controls.Table MigMasksTable;
        internal TabItem Corrections_TabItem_TargetMaskSegments;
        internal Button MaskSegmentsTab_AddSegmentButton;
        internal Button MaskSegmentsTab_DeleteSegmentButton;
        internal Integration.Controls.Table MigMaskSegmentsTable;
        internal TabItem Corrections_TabItem_TargetMaskConditions;
        internal Button MaskConditionsTab_AddConditionButton;
        internal Button MaskConditionsTab_DeleteConditionButton;
        internal Integration.Controls.Table MigMaskConditionsTable;
        internal TabItem Corrections_TabItem_TargetMaskPLMProjects;
        internal Button MasksProjectsTab_AddProjectButton;
        internal Button MasksProjectsTab_DeleteProjectButton;
        /// <summary>
        /// Unlike the other target-mask tables, this one is created with a null selection handler.
        /// </summary>
        internal Integration.Controls.Table ProjMasksTable;
        internal TabItem Corrections_TabItem_TargetMaskNextKeys;
        internal Button MaskNextKeysTab_AddNextKeyButton;
        internal Button MaskNextKeysTab_DeleteNextKeyButton;
        internal Integration.Controls.Table MigMaskNextKeysTable;
        internal TabItem Corrections_TabItem_SyncRules;
        internal Button SyncRulesTab_GenerateRulesButton;
        internal Button SyncRulesTab_LoadSyncRulesInfoFromDBButton;
        internal Button SyncRulesTab_SaveSyncRulesInfoToDBButton;
        internal Integration.Controls.Table SyncRulesTable;
        internal Button SyncRulesTab_AddSyncRuleButton;
        internal Button SyncRulesTab_DeleteSyncRuleButton;
        internal Integration.Controls.Table MigSyncRulesTable;
        internal TabItem Corrections_TabItem_SecurityRules;
        internal Button SecurityRulesTab_GenerateRulesButton;
        internal Button SecurityRulesTab_LoadSecurityRulesFromDBButton;
        internal Button SecurityRulesTab_SaveSecurityRulesToDBButton;
        internal Integration.Controls.Table SecurityRulesTable;
        internal TextBox SecRulesDBQueryTextBox;
        internal Button SecurityRulesTab_AddConditionButton;
        internal Button SecurityRulesTab_DeleteConditionButton;
        internal Integration.Controls.Table SecurityRulesConditionsTable;
        internal TabItem TabItem_PreChecks_I;
        internal Button PreChecksTab_AddPreCheckButton;
        internal Button PreChecksTab_UndoPreCheckButton;
        internal Button PreChecksTab_SavePreCheckButton;
        internal Button PreChecksTab_PerformPreChecksButton;
        internal Button PreChecksTab_ResetPreChecksButton;
        internal Button PreChecksTab_ValidateAsciiFileNamesButton;
        /// <summary>
        /// Listed with the first pre-checks controls but placed on TabItem_PreChecks_II, as that
        /// tab's only button.
        /// </summary>
        internal Button PreChecksTab_AnalyzeObjectRevisionsButton;
        internal Integration.Controls.Table PreChecksTable;
        internal TabItem TabItem_PreconvOperations;
        internal Button PreConversionsTab_AddNewOperationButton;
        internal Button PreConversionsTab_UndoOperationsButton;
        internal Button PreConversionsTab_SaveOperationsButton;
        internal Button PreConversionsTab_PerformOperationsButton;
        internal Button PreConversionsTab_ResetButton;
        /// <summary>
        /// Bound to "PreConversionsProgressInfo" on the inherited DataContext, in the same way as
        /// ComponentsProgressTextblock.
        /// </summary>
        internal TextBlock PreConversionsProgressTextblock;
        internal Integration.Controls.Table PreConversionsTable;
        internal TabItem TabItem_ExportAsXML;
        internal Button ExportTab_ExportRolesAndRoleActionsButton;
        internal Button ExportTab_ExportPermissionsForPreferencesButton;
        internal Button ExportTab_ExportMappingRulesButton;
        internal Button ExportTab_ExportMaskDefinitionButton;
        internal Button ExportTab_ExportSyncRulesButton;
        internal Button ExportTab_ExportSecurityRulesButton;
        internal Button ExportTab_ExportTextDataAsXMLButton;
        /// <summary>
        /// Both date pickers and the regenerate checkbox share a horizontal ButtonBar with the
        /// thumbnail export button, so they sit on one line.
        /// </summary>
        internal DatePicker ThumbNailImages_FromDate_DatePicker;
        internal DatePicker ThumbNailImages_ToDate_DatePicker;
        /// <summary>
        /// The only checkbox created with a null click handler.
        /// </summary>
        internal CheckBox ThumbnailImages_Regenerate_CheckBox;
        internal Button ExportTab_ExportThumbnailImagesButton;
        /// <summary>
        /// Added to tabControl1 right after TabItem_ExportAsXML, not next to TabItem_PreChecks_I.
        /// </summary>
        internal TabItem TabItem_PreChecks_II;
        internal TabItem TabItem_tcTables;
        /// <summary>
        /// Gets TcTablesInfoTab_ItemsSelectionChanged; tctable, to its right, has no handler.
        /// </summary>
        internal Integration.Controls.Table tctableinfo;
        internal Integration.Controls.Table tctable;
        internal Button tcTablesTab_LoadInfoFromDBButton;
        internal TabItem TabItem_TasksToDo;
        internal Button ToDoTab_AddToDoItemButton;
        internal Button ToDoTab_DeleteToDoItemButton;
        internal Button ToDoTab_SaveToDoItemsButton;
        internal Integration.Controls.Table TasksToDoTable;
        internal TabItem TabItem_TextHelp;
        /// <summary>
        /// Despite the General prefix, these text-help controls are placed on TabItem_TextHelp, the
        /// last top-level tab.
        /// </summary>
        internal Button GeneralTab_LoadTextHelpLinesButton;
        internal Button GeneralTab_SaveTextHelpLinesButton;
        internal Integration.Controls.Table GeneralTab_TextHelpLinesTable;
        /// <summary>
        /// Added to the root Grid after the main DockPanel and in the same cell, so it is drawn
        /// above the tabs. It is created empty here.
        /// </summary>
        internal Grid IsBusy_Grid;
        /// <summary>
        /// Docked to the right of the main panel; its content stacks the label and text box in Auto
        /// rows and gives flowDocumentViewer the star row.
        /// </summary>
        internal Expander ContextualHelp_ExpanderControl;
        internal TextBlock ContextHelp_Label;
        internal TextBox ContextHelp_TextBox;
        internal FlowDocumentScrollViewer flowDocumentViewer;

        /// <summary>
        /// Builds the tree bottom-up: each control exists before the container that receives it,
        /// because the helpers take instances, not names. A WPF element can have only one logical
        /// parent, so adding any of these fields to a second panel throws
        /// InvalidOperationException. The argument order to AddTabItems and NewTabControl is the
        /// order the tabs appear. At the end, the help Expander is docked right first; DockPanel
        /// then fills the remaining space with tabControl1, its last child. The root Grid holds
        /// that panel with IsBusy_Grid overlaid, and assigning Content replaces whatever the window
        /// held before.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl1 = new TabControl();
            tabControl1.SelectionChanged += TabControl1_SelectionChanged;

            // General
            GeneralTab_AddTabsInfoButton = NewButton(GeneralTab_AddTabsInfoButton_Click);
            GeneralTab_SaveTabsInfoButton = NewButton(GeneralTab_SaveTabsInfoButton_Click);
            GeneralTab_TabsInformationTable = NewTable(null);
            General_TabItem_TabsDetails = NewTabItem(StackRows(ButtonBar(GeneralTab_AddTabsInfoButton, GeneralTab_SaveTabsInfoButton), GeneralTab_TabsInformationTable));
            General_TabControl = NewTabControl(General_TabItem_TabsDetails);
            ShowContextualHelpCheckBox = NewCheckBox(ShowContextualHelpCheckBox_Click);
            TabItem_General = NewTabItem(StackRows(General_TabControl, ShowContextualHelpCheckBox));

            // Database
            StandardDB_Server_TextBox = new TextBox();
            StandardDB_Username_TextBox = new TextBox();
            StandardDB_UserPassword_TextBox = new PasswordBox();
            StandardDB_Database_TextBox = new TextBox();
            StandardDB_SetConnectionDetailsButton = NewButton(StandardDB_SetConnectionDetailsButton_Click);
            StandardDB_TestConnectionDetailsButton = NewButton(StandardDB_TestConnectionDetailsButton_Click);
            ExportStandardSourceListTypesButton = NewButton(ExportStandardSourceListTypesButton_Click);
            ExportStandardSourceTablesListButton = NewButton(ExportStandardSourceTablesListButton_Click);
            ExportStandardSourceObjectDefAndLinkDefListButton = NewButton(ExportStandardSourceObjectDefAndLinkDefListButton_Click);
            GenerateStandardTablesMappingListButton = NewButton(GenerateStandardTablesMappingListButton_Click);
            UpdateStandardListTypesMappingButton = NewButton(UpdateStandardListTypesMappingButton_Click);
            UpdateStandardTablesMappingButton = NewButton(UpdateStandardTablesMappingButton_Click);
            Database_TabItem_Standard = NewTabItem(StackRows(
                StandardDB_Server_TextBox, StandardDB_Username_TextBox, StandardDB_UserPassword_TextBox, StandardDB_Database_TextBox,
                ButtonBar(StandardDB_SetConnectionDetailsButton, StandardDB_TestConnectionDetailsButton),
                ButtonBar(ExportStandardSourceListTypesButton, ExportStandardSourceTablesListButton, ExportStandardSourceObjectDefAndLinkDefListButton),
                ButtonBar(GenerateStandardTablesMappingListButton, UpdateStandardListTypesMappingButton, UpdateStandardTablesMappingButton)));

            CustomDB_Server_TextBox = new TextBox();
            CustomDB_Username_TextBox = new TextBox();
            CustomDB_UserPassword_TextBox = new PasswordBox();
            CustomDB_Database_TextBox = new TextBox();
            CustomDB_SetConnectionDetailsButton = NewButton(CustomDB_SetConnectionDetailsButton_Click);
            CustomDB_TestConnectionDetailsButton = NewButton(CustomDB_TestConnectionDetailsButton_Click);
            ExportCustomSourceListTypesButton = NewButton(ExportCustomSourceListTypesButton_Click);
            ExportCustomSourceTablesListButton = NewButton(ExportCustomSourceTablesListButton_Click);
            ExportCustomSourceObjectDefAndLinkDefListButton = NewButton(ExportCustomSourceObjectDefAndLinkDefListButton_Click);
            GenerateCustomListTypesMappingListButton = NewButton(GenerateCustomListTypesMappingListButton_Click);
            GenerateCustomTablesMappingListButton = NewButton(GenerateCustomTablesMappingListButton_Click);
            UpdateCustomListTypesMappingButton = NewButton(UpdateCustomListTypesMappingButton_Click);
            UpdateCustomTablesMappingButton = NewButton(UpdateCustomTablesMappingButton_Click);
            SaveMetadataToDBButton = NewButton(SaveMetadataToDBButton_Click);
            Database_TabItem_Custom = NewTabItem(StackRows(
                CustomDB_Server_TextBox, CustomDB_Username_TextBox, CustomDB_UserPassword_TextBox, CustomDB_Database_TextBox,
                ButtonBar(CustomDB_SetConnectionDetailsButton, CustomDB_TestConnectionDetailsButton),
                ButtonBar(ExportCustomSourceListTypesButton, ExportCustomSourceTablesListButton, ExportCustomSourceObjectDefAndLinkDefListButton),
                ButtonBar(GenerateCustomListTypesMappingListButton, GenerateCustomTablesMappingListButton, UpdateCustomListTypesMappingButton, UpdateCustomTablesMappingButton),
                ButtonBar(SaveMetadataToDBButton)));

            DCADB_Server_TextBox = new TextBox();
            DCADB_Username_TextBox = new TextBox();
            DCADB_UserPassword_TextBox = new PasswordBox();
            DCADB_Database_TextBox = new TextBox();
            DCADB_SetConnectionDetailsButton = NewButton(DCADB_SetConnectionDetailsButton_Click);
            DCADB_TestConnectionDetailsButton = NewButton(DCADB_TestConnectionDetailsButton_Click);
            ExportIXMEBEXProfileAsXmlList = NewButton(ExportIXMEBEXProfileAsXmlList_Click);
            Database_TabItem_IXMEBEX = NewTabItem(StackRows(
                DCADB_Server_TextBox, DCADB_Username_TextBox, DCADB_UserPassword_TextBox, DCADB_Database_TextBox,
                ButtonBar(DCADB_SetConnectionDetailsButton, DCADB_TestConnectionDetailsButton),
                ButtonBar(ExportIXMEBEXProfileAsXmlList)));

            Database_TabControl = NewTabControl(Database_TabItem_Standard, Database_TabItem_Custom, Database_TabItem_IXMEBEX);
            TabItem_Database = NewTabItem(Database_TabControl);

            // Components
            ComponentsTab_AddNewComponentButton = NewButton(ComponentsTab_AddNewComponentButton_Click);
            ComponentsTab_UndoComponentsButton = NewButton(ComponentsTab_UndoComponentsButton_Click);
            ComponentsTab_SaveComponentsButton = NewButton(ComponentsTab_SaveComponentsButton_Click);
            ComponentsTab_CreateComponentsButton = NewButton(ComponentsTab_CreateComponentsButton_Click);
            ComponentsTab_ResetButton = NewButton(ComponentsTab_ResetButton_Click);
            ComponentsTab_DeleteComponentsButton = NewButton(ComponentsTab_DeleteComponentsButton_Click);
            ComponentsProgressTextblock = new TextBlock();
            ComponentsProgressTextblock.SetBinding(TextBlock.TextProperty, "ComponentsProgressInfo");
            ComponentsTable = NewTable(null);
            TabItem_Components = NewTabItem(StackRows(
                ButtonBar(ComponentsTab_AddNewComponentButton, ComponentsTab_UndoComponentsButton, ComponentsTab_SaveComponentsButton,
                    ComponentsTab_CreateComponentsButton, ComponentsTab_ResetButton, ComponentsTab_DeleteComponentsButton),
                ComponentsProgressTextblock,
                ComponentsTable));

            // Settings
            SettingsTab_AddNewButton = NewButton(SettingsTab_AddNewButton_Click);
            SettingsTab_DeleteButton = NewButton(SettingsTab_DeleteButton_Click);
            SettingsTab_GenerateButton = NewButton(SettingsTab_GenerateButton_Click);
            SettingsTab_LoadButton = NewButton(SettingsTab_LoadButton_Click);
            SettingsTab_SaveButton = NewButton(SettingsTab_SaveButton_Click);
            SettingsTable = NewTable(SettingsTab_SettingsTable_ItemsSelectionChanged);
            SettingsTab_CommentsTextBox = new TextBox();
            TabItem_Settings = NewTabItem(StackRows(
                ButtonBar(SettingsTab_AddNewButton, SettingsTab_DeleteButton, SettingsTab_GenerateButton, SettingsTab_LoadButton, SettingsTab_SaveButton),
                SideBySide(SettingsTable, SettingsTab_CommentsTextBox)));

            // Standard
            StandardTab_SourceListTypes_Table = NewTable(StandardTab_SourceListTypes_Table_ItemsSelectionChanged);
            StandardTab_SourceListValues_Table = NewTable(null);
            Standard_TabItem_SourceListTypes = NewTabItem(SideBySide(StandardTab_SourceListTypes_Table, StandardTab_SourceListValues_Table));

            StandardTab_SourceTablesList_Table = NewTable(StandardTab_SourceTablesList_Table_ItemsSelectionChanged);
            StandardTab_SourceTableFieldsList_Table = NewTable(null);
            Standard_TabItem_SourceTables = NewTabItem(SideBySide(StandardTab_SourceTablesList_Table, StandardTab_SourceTableFieldsList_Table));

            StandardTab_SourceLogicalObjectsList_Table = NewTable(StandardTab_SourceLogicalObjectsList_Table_ItemsSelectionChanged);
            StandardTab_SourceLogicalObjectsAttrsList_Table = NewTable(null);
            Standard_TabItem_LogicalObjDefs = NewTabItem(SideBySide(StandardTab_SourceLogicalObjectsList_Table, StandardTab_SourceLogicalObjectsAttrsList_Table));

            StandardTab_TargetListTypes_Table = NewTable(StandardTab_TargetListTypes_Table_ItemsSelectionChanged);
            StandardTab_TargetListValues_Table = NewTable(null);
            Standard_TabItem_TargetListTypes = NewTabItem(SideBySide(StandardTab_TargetListTypes_Table, StandardTab_TargetListValues_Table));

            StandardTab_TargetTablesList_Table = NewTable(StandardTab_TargetTablesList_Table_ItemsSelectionChanged);
            StandardTab_TargetTableFieldsList_Table = NewTable(null);
            Standard_TabItem_TargetTables = NewTabItem(SideBySide(StandardTab_TargetTablesList_Table, StandardTab_TargetTableFieldsList_Table));

            StandardListTypesMappingTab_SourceListTypes_Table = NewTable(StandardListTypesMappingTab_SourceListTypes_Table_ItemsSelectionChanged);
            StandardListTypesMappingTab_TargetListTypes_Table = NewTable(StandardListTypesMappingTab_TargetListTypes_Table_ItemsSelectionChanged);
            StandardListTypesMappingTab_DefineMappingButton = NewButton(StandardListTypesMappingTab_DefineMappingButton_Click);
            StandardListTypesMappingTab_ListTypesMapping_Table = NewTable(StandardListTypesMappingTab_ListTypesMapping_Table_ItemsSelectionChanged);
            StandardListTypesMappingTab_SaveAsXMLButton = NewButton(StandardListTypesMappingTab_SaveAsXMLButton_Click);
            StandardListTypesMappingTab_DeleteButton = NewButton(StandardListTypesMappingTab_DeleteButton_Click);
            Standard_TabItem_ListTypesMapping = NewTabItem(StackRows(
                SideBySide(StandardListTypesMappingTab_SourceListTypes_Table, StandardListTypesMappingTab_TargetListTypes_Table),
                ButtonBar(StandardListTypesMappingTab_DefineMappingButton),
                StandardListTypesMappingTab_ListTypesMapping_Table,
                ButtonBar(StandardListTypesMappingTab_SaveAsXMLButton, StandardListTypesMappingTab_DeleteButton)));

            StandardListValuesMappingTab_ListMapping_Table = NewTable(StandardListValuesMappingTab_ListMapping_Table_ItemsSelectionChanged);
            StandardListValuesMappingTab_SourceListValuesMapping_Table = NewTable(StandardListValuesMappingTab_SourceListValuesMapping_Table_ItemsSelectionChanged);
            StandardListValuesMappingTab_TargetListValues_Table = NewTable(StandardListValuesMappingTab_TargetListValues_Table_ItemsSelectionChanged);
            StandardListValuesMappingTab_MapValueIDToConstantButton = NewButton(StandardListValuesMappingTab_MapValueIDToConstantButton_Click);
            StandardListValuesMappingTab_ClearMappingButton = NewButton(StandardListValuesMappingTab_ClearMappingButton_Click);
            StandardListValuesMappingTab_MapBySequenceButton = NewButton(StandardListValuesMappingTab_MapBySequenceButton_Click);
            StandardListValuesMappingTab_SaveAsXMLButton = NewButton(StandardListValuesMappingTab_SaveAsXMLButton_Click);
            StandardListValuesMappingTab_GenerateEnumMappingScriptsButton = NewButton(StandardListValuesMappingTab_GenerateEnumMappingScriptsButton_Click);
            Standard_TabItem_ListValuesMapping = NewTabItem(StackRows(
                SideBySide(StandardListValuesMappingTab_ListMapping_Table, StandardListValuesMappingTab_SourceListValuesMapping_Table, StandardListValuesMappingTab_TargetListValues_Table),
                ButtonBar(StandardListValuesMappingTab_MapValueIDToConstantButton, StandardListValuesMappingTab_ClearMappingButton, StandardListValuesMappingTab_MapBySequenceButton,
                    StandardListValuesMappingTab_SaveAsXMLButton, StandardListValuesMappingTab_GenerateEnumMappingScriptsButton)));

            StandardTablesMappingTab_ProvTablesMapping_Table = NewTable(StandardTablesMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged);
            StandardTablesMappingTab_SourceTablesList_Table = NewTable(StandardTablesMappingTab_SourceTablesList_Table_ItemsSelectionChanged);
            StandardTablesMappingTab_ClearTableMappingButton = NewButton(StandardTablesMappingTab_ClearTableMappingButton_Click);
            StandardTablesMappingTab_MapSourceTableToTargetTableButton = NewButton(StandardTablesMappingTab_MapSourceTableToTargetTableButton_Click);
            StandardTablesMappingTab_CommentsTextBox = new TextBox();
            StandardTablesMappingTab_SaveAsXMLButton = NewButton(StandardTablesMappingTab_SaveAsXMLButton_Click);
            StandardTablesMappingTab_ExportCommentsToXMLButton = NewButton(StandardTablesMappingTab_ExportCommentsToXMLButton_Click);
            Standard_TabItem_ProvTablesMapping = NewTabItem(StackRows(
                SideBySide(StandardTablesMappingTab_ProvTablesMapping_Table, StandardTablesMappingTab_SourceTablesList_Table),
                ButtonBar(StandardTablesMappingTab_ClearTableMappingButton, StandardTablesMappingTab_MapSourceTableToTargetTableButton),
                StandardTablesMappingTab_CommentsTextBox,
                ButtonBar(StandardTablesMappingTab_SaveAsXMLButton, StandardTablesMappingTab_ExportCommentsToXMLButton)));

            StandardFieldsMappingTab_ProvTablesMapping_Table = NewTable(StandardFieldsMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged);
            StandardFieldsMappingTab_ProvFieldsMapping_Table = NewTable(StandardFieldsMappingTab_ProvFieldsMapping_Table_ItemsSelectionChanged);
            StandardFieldsMappingTab_SourceFieldsList_Table = NewTable(StandardFieldsMappingTab_SourceFieldsList_Table_ItemsSelectionChanged);
            StandardFieldsMappingTab_SaveAsXMLButton = NewButton(StandardFieldsMappingTab_SaveAsXMLButton_Click);
            StandardFieldsMappingTab_ClearFieldMappingButton = NewButton(StandardFieldsMappingTab_ClearFieldMappingButton_Click);
            StandardFieldsMappingTab_MapFieldButton = NewButton(StandardFieldsMappingTab_MapFieldButton_Click);
            StandardFieldsMappingTab_GuessFieldsMappingButton = NewButton(StandardFieldsMappingTab_GuessFieldsMappingButton_Click);
            Standard_TabItem_ProvFieldsMapping = NewTabItem(StackRows(
                SideBySide(StandardFieldsMappingTab_ProvTablesMapping_Table, StandardFieldsMappingTab_ProvFieldsMapping_Table, StandardFieldsMappingTab_SourceFieldsList_Table),
                ButtonBar(StandardFieldsMappingTab_SaveAsXMLButton, StandardFieldsMappingTab_ClearFieldMappingButton, StandardFieldsMappingTab_MapFieldButton, StandardFieldsMappingTab_GuessFieldsMappingButton)));

            MigProfileTab_IXMEBEXLnTablesList_Table = NewTable(MigProfileTab_IXMEBEXLnTablesList_Table_ItemsSelectionChanged);
            MigProfileTab_Preconditions_TextBox = new TextBox();
            Standard_MigProfile_TabItem_Preconditions = NewTabItem(MigProfileTab_Preconditions_TextBox);
            MigProfileTab_Variables_TextBox = new TextBox();
            Standard_MigProfile_TabItem_VariablesIncludes = NewTabItem(MigProfileTab_Variables_TextBox);
            MigProfileTab_SourceTables_TextBox = new TextBox();
            Standard_MigProfile_TabItem_SourceTables = NewTabItem(MigProfileTab_SourceTables_TextBox);
            MigProfileTab_Body_TextBox = new TextBox();
            Standard_MigProfile_TabItem_Body = NewTabItem(MigProfileTab_Body_TextBox);
            MigProfileTab_Libraries_Table = NewTable(MigProfileTab_Libraries_Table_ItemsSelectionChanged);
            LibrariesFunctions_textBox = new TextBox();
            Standard_MigProfile_TabItem_Libraries = NewTabItem(SideBySide(MigProfileTab_Libraries_Table, LibrariesFunctions_textBox));
            Standard_TabControl_MigrationProfile = NewTabControl(Standard_MigProfile_TabItem_Preconditions, Standard_MigProfile_TabItem_VariablesIncludes,
                Standard_MigProfile_TabItem_SourceTables, Standard_MigProfile_TabItem_Body, Standard_MigProfile_TabItem_Libraries);
            MigProfileTab_IXMEBEXLnFields_Table = NewTable(null);
            Standard_TabItem_MigrationProfile = NewTabItem(SideBySide(MigProfileTab_IXMEBEXLnTablesList_Table, StackRows(Standard_TabControl_MigrationProfile, MigProfileTab_IXMEBEXLnFields_Table)));

            Standard_TabControl = NewTabControl(Standard_TabItem_SourceListTypes, Standard_TabItem_SourceTables, Standard_TabItem_LogicalObjDefs,
                Standard_TabItem_TargetListTypes, Standard_TabItem_TargetTables, Standard_TabItem_ListTypesMapping, Standard_TabItem_ListValuesMapping,
                Standard_TabItem_ProvTablesMapping, Standard_TabItem_ProvFieldsMapping, Standard_TabItem_MigrationProfile);
            TabItem_Standard = NewTabItem(Standard_TabControl);

            // Customized
            CustomTab_AvailableCustomSourceListTypes_Table = NewTable(CustomTab_AvailableCustomSourceListTypes_Table_ItemsSelectionChanged);
            CustomTab_AvailableCustomSourceListValues_Table = NewTable(null);
            CustomTab_AvailableStandardSourceListValues_Table = NewTable(null);
            Customized_TabItem_AvailableSourceListTypes = NewTabItem(SideBySide(CustomTab_AvailableCustomSourceListTypes_Table, CustomTab_AvailableCustomSourceListValues_Table, CustomTab_AvailableStandardSourceListValues_Table));
            CustomTab_NewlyAddedCustomSourceListTypes_Table = NewTable(CustomTab_NewlyAddedCustomSourceListTypes_Table_ItemsSelectionChanged);
            CustomTab_NewlyAddedCustomSourceListValues_Table = NewTable(null);
            Customized_TabItem_NewlyAddedSourceListTypes = NewTabItem(SideBySide(CustomTab_NewlyAddedCustomSourceListTypes_Table, CustomTab_NewlyAddedCustomSourceListValues_Table));
            CustomTab_MissingSourceListTypes_Table = NewTable(CustomTab_MissingSourceListTypes_Table_ItemsSelectionChanged);
            CustomTab_MissingStandardSourceListValues_Table = NewTable(null);
            Customized_TabItem_MissingSourceListTypes = NewTabItem(SideBySide(CustomTab_MissingSourceListTypes_Table, CustomTab_MissingStandardSourceListValues_Table));
            Customized_SourceListTypes_TabControl = NewTabControl(Customized_TabItem_AvailableSourceListTypes, Customized_TabItem_NewlyAddedSourceListTypes, Customized_TabItem_MissingSourceListTypes);
            Customized_TabItem_SourceListTypes = NewTabItem(Customized_SourceListTypes_TabControl);

            CustomTab_AvailableCustomSourceTablesList_Table = NewTable(CustomTab_AvailableCustomSourceTablesList_Table_ItemsSelectionChanged);
            CustomTab_AvailableCustomSourceTableFields_Table = NewTable(null);
            CustomTab_AvailableStandardSourceTableFields_Table = NewTable(null);
            Customized_TabItem_AvailableSourceTables = NewTabItem(SideBySide(CustomTab_AvailableCustomSourceTablesList_Table, CustomTab_AvailableCustomSourceTableFields_Table, CustomTab_AvailableStandardSourceTableFields_Table));
            CustomTab_NewlyAddedCustomSourceTablesList_Table = NewTable(CustomTab_NewlyAddedCustomSourceTablesList_Table_ItemsSelectionChanged);
            CustomTab_NewlyAddedCustomSourceTableFields_Table = NewTable(null);
            Customized_TabItem_NewlyAddedSourceTables = NewTabItem(SideBySide(CustomTab_NewlyAddedCustomSourceTablesList_Table, CustomTab_NewlyAddedCustomSourceTableFields_Table));
            CustomTab_MissingSourceTablesList_Table = NewTable(CustomTab_MissingSourceTablesList_Table_ItemsSelectionChanged);
            CustomTab_MissingStandardSourceTableFields_Table = NewTable(null);
            Customized_TabItem_MissingSourceTables = NewTabItem(SideBySide(CustomTab_MissingSourceTablesList_Table, CustomTab_MissingStandardSourceTableFields_Table));
            Customized_SourceTables_TabControl = NewTabControl(Customized_TabItem_AvailableSourceTables, Customized_TabItem_NewlyAddedSourceTables, Customized_TabItem_MissingSourceTables);
            Customized_TabItem_SourceTables = NewTabItem(Customized_SourceTables_TabControl);

            CustomTab_SourceLogicalObjectsList_Table = NewTable(CustomTab_SourceLogicalObjectsList_Table_ItemsSelectionChanged);
            CustomTab_SourceLogicalObjectsAttrsList_Table = NewTable(null);
            CustomTab_Item_LogicalObjDefs = NewTabItem(SideBySide(CustomTab_SourceLogicalObjectsList_Table, CustomTab_SourceLogicalObjectsAttrsList_Table));

            CustomTab_AvailableCustomTargetListTypes_Table = NewTable(CustomTab_AvailableCustomTargetListTypes_Table_ItemsSelectionChanged);
            CustomTab_AvailableCustomTargetListValues_Table = NewTable(null);
            CustomTab_AvailableStandardTargetListValues_Table = NewTable(null);
            Customized_TabItem_AvailableTargetListTypes = NewTabItem(SideBySide(CustomTab_AvailableCustomTargetListTypes_Table, CustomTab_AvailableCustomTargetListValues_Table, CustomTab_AvailableStandardTargetListValues_Table));
            CustomTab_NewlyAddedCustomTargetListTypes_Table = NewTable(CustomTab_NewlyAddedCustomTargetListTypes_Table_ItemsSelectionChanged);
            CustomTab_NewlyAddedCustomTargetListValues_Table = NewTable(null);
            Customized_TabItem_NewlyAddedTargetListTypes = NewTabItem(SideBySide(CustomTab_NewlyAddedCustomTargetListTypes_Table, CustomTab_NewlyAddedCustomTargetListValues_Table));
            CustomTab_MissingTargetListTypes_Table = NewTable(CustomTab_MissingTargetListTypes_Table_ItemsSelectionChanged);
            CustomTab_MissingStandardTargetListValues_Table = NewTable(null);
            Customized_TabItem_MissingTargetListTypes = NewTabItem(SideBySide(CustomTab_MissingTargetListTypes_Table, CustomTab_MissingStandardTargetListValues_Table));
            Customized_TargetListTypes_TabControl = NewTabControl(Customized_TabItem_AvailableTargetListTypes, Customized_TabItem_NewlyAddedTargetListTypes, Customized_TabItem_MissingTargetListTypes);
            Customized_TabItem_TargetListTypes = NewTabItem(Customized_TargetListTypes_TabControl);

            CustomTab_AvailableCustomTargetTablesList_Table = NewTable(CustomTab_AvailableCustomTargetTablesList_Table_ItemsSelectionChanged);
            CustomTab_AvailableCustomTargetTableFields_Table = NewTable(null);
            CustomTab_AvailableStandardTargetTableFields_Table = NewTable(null);
            Customized_TabItem_AvailableTargetTables = NewTabItem(SideBySide(CustomTab_AvailableCustomTargetTablesList_Table, CustomTab_AvailableCustomTargetTableFields_Table, CustomTab_AvailableStandardTargetTableFields_Table));
            CustomTab_NewlyAddedCustomTargetTablesList_Table = NewTable(CustomTab_NewlyAddedCustomTargetTablesList_Table_ItemsSelectionChanged);
            CustomTab_NewlyAddedCustomTargetTableFields_Table = NewTable(null);
            Customized_TabItem_NewlyAddedTargetTables = NewTabItem(SideBySide(CustomTab_NewlyAddedCustomTargetTablesList_Table, CustomTab_NewlyAddedCustomTargetTableFields_Table));
            CustomTab_MissingTargetTablesList_Table = NewTable(CustomTab_MissingTargetTablesList_Table_ItemsSelectionChanged);
            CustomTab_MissingStandardTargetTableFields_Table = NewTable(null);
            Customized_TabItem_MissingTargetTables = NewTabItem(SideBySide(CustomTab_MissingTargetTablesList_Table, CustomTab_MissingStandardTargetTableFields_Table));
            Customized_TargetTables_TabControl = NewTabControl(Customized_TabItem_AvailableTargetTables, Customized_TabItem_NewlyAddedTargetTables, Customized_TabItem_MissingTargetTables);
            Customized_TabItem_TargetTablesList = NewTabItem(Customized_TargetTables_TabControl);

            CustomListTypesMappingTab_SourceListTypes_Table = NewTable(CustomListTypesMappingTab_SourceListTypes_Table_ItemsSelectionChanged);
            CustomListTypesMappingTab_TargetListTypes_Table = NewTable(CustomListTypesMappingTab_TargetListTypes_Table_ItemsSelectionChanged);
            CustomListTypesMappingTab_DefineMappingButton = NewButton(CustomListTypesMappingTab_DefineMappingButton_Click);
            CustomListTypesMappingTab_ListTypesMapping_Table = NewTable(CustomListTypesMappingTab_ListTypesMapping_Table_ItemsSelectionChanged);
            CustomListTypesMappingTab_SaveAsXMLButton = NewButton(CustomListTypesMappingTab_SaveAsXMLButton_Click);
            CustomListTypesMappingTab_DeleteButton = NewButton(CustomListTypesMappingTab_DeleteButton_Click);
            Customized_TabItem_ListTypesMapping = NewTabItem(StackRows(
                SideBySide(CustomListTypesMappingTab_SourceListTypes_Table, CustomListTypesMappingTab_TargetListTypes_Table),
                ButtonBar(CustomListTypesMappingTab_DefineMappingButton),
                CustomListTypesMappingTab_ListTypesMapping_Table,
                ButtonBar(CustomListTypesMappingTab_SaveAsXMLButton, CustomListTypesMappingTab_DeleteButton)));

            CustomListValuesMappingTab_ListMapping_Table = NewTable(CustomListValuesMappingTab_ListMapping_Table_ItemsSelectionChanged);
            CustomListValuesMappingTab_SourceListValuesMapping_Table = NewTable(CustomListValuesMappingTab_SourceListValuesMapping_Table_ItemsSelectionChanged);
            CustomListValuesMappingTab_TargetListValues_Table = NewTable(CustomListValuesMappingTab_TargetListValues_Table_ItemsSelectionChanged);
            CustomListValuesMappingTab_MapValueIDToConstantButton = NewButton(CustomListValuesMappingTab_MapValueIDToConstantButton_Click);
            CustomListValuesMappingTab_ClearMappingButton = NewButton(CustomListValuesMappingTab_ClearMappingButton_Click);
            CustomListValuesMappingTab_MapBySequenceButton = NewButton(CustomListValuesMappingTab_MapBySequenceButton_Click);
            CustomListValuesMappingTab_ReAdjustButton = NewButton(CustomListValuesMappingTab_ReAdjustButton_Click);
            CustomListValuesMappingTab_SaveAsXMLButton = NewButton(CustomListValuesMappingTab_SaveAsXMLButton_Click);
            CustomListValuesMappingTab_GenerateEnumMappingScriptsButton = NewButton(CustomListValuesMappingTab_GenerateEnumMappingScriptsButton_Click);
            Customized_TabItem_ListValuesMapping = NewTabItem(StackRows(
                SideBySide(CustomListValuesMappingTab_ListMapping_Table, CustomListValuesMappingTab_SourceListValuesMapping_Table, CustomListValuesMappingTab_TargetListValues_Table),
                ButtonBar(CustomListValuesMappingTab_MapValueIDToConstantButton, CustomListValuesMappingTab_ClearMappingButton, CustomListValuesMappingTab_MapBySequenceButton,
                    CustomListValuesMappingTab_ReAdjustButton, CustomListValuesMappingTab_SaveAsXMLButton, CustomListValuesMappingTab_GenerateEnumMappingScriptsButton)));

            CustomTablesMappingTab_ProvTablesMapping_Table = NewTable(CustomTablesMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged);
            CustomTablesMappingTab_SourceTablesList_Table = NewTable(CustomTablesMappingTab_SourceTablesList_Table_ItemsSelectionChanged);
            CustomTablesMappingTab_ClearTableMappingButton = NewButton(CustomTablesMappingTab_ClearTableMappingButton_Click);
            CustomTablesMappingTab_MapSourceTableToTargetTableButton = NewButton(CustomTablesMappingTab_MapSourceTableToTargetTableButton_Click);
            CustomTablesMappingTab_CommentsTextBox = new TextBox();
            CustomTablesMappingTab_SaveAsXMLButton = NewButton(CustomTablesMappingTab_SaveAsXMLButton_Click);
            CustomTablesMappingTab_ExportCommentsToXMLButton = NewButton(CustomTablesMappingTab_ExportCommentsToXMLButton_Click);
            Customized_TabItem_ProvTablesMapping = NewTabItem(StackRows(
                SideBySide(CustomTablesMappingTab_ProvTablesMapping_Table, CustomTablesMappingTab_SourceTablesList_Table),
                ButtonBar(CustomTablesMappingTab_ClearTableMappingButton, CustomTablesMappingTab_MapSourceTableToTargetTableButton),
                CustomTablesMappingTab_CommentsTextBox,
                ButtonBar(CustomTablesMappingTab_SaveAsXMLButton, CustomTablesMappingTab_ExportCommentsToXMLButton)));

            CustomFieldsMappingTab_ProvTablesMapping_Table = NewTable(CustomFieldsMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged);
            CustomFieldsMappingTab_ProvFieldsMapping_Table = NewTable(CustomFieldsMappingTab_ProvFieldsMapping_Table_ItemsSelectionChanged);
            CustomFieldsMappingTab_SourceFieldsList_Table = NewTable(CustomFieldsMappingTab_SourceFieldsList_Table_ItemsSelectionChanged);
            CustomFieldsMappingTab_SaveAsXMLButton = NewButton(CustomFieldsMappingTab_SaveAsXMLButton_Click);
            CustomFieldsMappingTab_ClearFieldMappingButton = NewButton(CustomFieldsMappingTab_ClearFieldMappingButton_Click);
            CustomFieldsMappingTab_MapFieldButton = NewButton(CustomFieldsMappingTab_MapFieldButton_Click);
            CustomFieldsMappingTab_GuessFieldsMappingButton = NewButton(CustomFieldsMappingTab_GuessFieldsMappingButton_Click);
            Customized_TabItem_ProvFieldsMapping = NewTabItem(StackRows(
                SideBySide(CustomFieldsMappingTab_ProvTablesMapping_Table, CustomFieldsMappingTab_ProvFieldsMapping_Table, CustomFieldsMappingTab_SourceFieldsList_Table),
                ButtonBar(CustomFieldsMappingTab_SaveAsXMLButton, CustomFieldsMappingTab_ClearFieldMappingButton, CustomFieldsMappingTab_MapFieldButton, CustomFieldsMappingTab_GuessFieldsMappingButton)));

            Customized_TabControl = NewTabControl(Customized_TabItem_SourceListTypes, Customized_TabItem_SourceTables, CustomTab_Item_LogicalObjDefs,
                Customized_TabItem_TargetListTypes, Customized_TabItem_TargetTablesList, Customized_TabItem_ListTypesMapping,
                Customized_TabItem_ListValuesMapping, Customized_TabItem_ProvTablesMapping, Customized_TabItem_ProvFieldsMapping);
            TabItem_Customized = NewTabItem(Customized_TabControl);

            // Pre-loaded data
            PreLoadedDataTab_RolesButton = NewButton(PreLoadedDataTab_RolesButton_Click);
            PreLoadedDataTab_MasksButton = NewButton(PreLoadedDataTab_MasksButton_Click);
            PreLoadedDataTable = NewTable(null);
            TabItem_PreLoadedData = NewTabItem(StackRows(ButtonBar(PreLoadedDataTab_RolesButton, PreLoadedDataTab_MasksButton), PreLoadedDataTable));

            // Text fields
            TextsFieldsQueriesTable = NewTable(TextsFieldsQueriesTable_ItemsSelectionChanged);
            TextFieldsTab_SqlQueryTextBox = new TextBox();
            GenerateTextFieldsQueriesListButton = NewButton(GenerateTextFieldsQueriesListButton_Click);
            ExportTextFieldsQueriesListButton = NewButton(ExportTextFieldsQueriesListButton_Click);
            TabItem_TextFields = NewTabItem(StackRows(
                SideBySide(TextsFieldsQueriesTable, TextFieldsTab_SqlQueryTextBox),
                ButtonBar(GenerateTextFieldsQueriesListButton, ExportTextFieldsQueriesListButton)));

            // Metadata
            MetaDataTab_SaveMetaDataToTablesButton = NewButton(MetaDataTab_SaveMetaDataToTablesButton_Click);
            TabItem_MetaDataTab = NewTabItem(StackRows(ButtonBar(MetaDataTab_SaveMetaDataToTablesButton)));

            // Vaults
            VaultsTab_GenerateVaultsButton = NewButton(VaultsTab_GenerateVaultsButton_Click);
            VaultsTab_LoadVaultsFromDBButton = NewButton(VaultsTab_LoadVaultsFromDBButton_Click);
            VaultsTable = NewTable(null);
            TabItem_Vaults = NewTabItem(StackRows(ButtonBar(VaultsTab_GenerateVaultsButton, VaultsTab_LoadVaultsFromDBButton), VaultsTable));

            // Initial corrections
            UserNamesCorrectionTable = NewTable(null);
            FixUsersTab_GenerateUsersMappingInfoButton = NewButton(FixUsersTab_GenerateUsersMappingInfoButton_Click);
            FixUsersTab_LoadUsersMappingInfoFromDBButton = NewButton(FixUsersTab_LoadUsersMappingInfoFromDBButton_Click);
            FixUsersTab_SaveUsersMappingInfoToDBButton = NewButton(FixUsersTab_SaveUsersMappingInfoToDBButton_Click);
            FixUsersTab_AutoGenerateButton = NewButton(FixUsersTab_AutoGenerateButton_Click);
            FixUsers_TabItem_Users = NewTabItem(StackRows(UserNamesCorrectionTable,
                ButtonBar(FixUsersTab_GenerateUsersMappingInfoButton, FixUsersTab_LoadUsersMappingInfoFromDBButton, FixUsersTab_SaveUsersMappingInfoToDBButton, FixUsersTab_AutoGenerateButton)));

            DocTypesCorrectionTable = NewTable(null);
            CorrectDocTypesTab_GenerateDocTypesInfoButton = NewButton(CorrectDocTypesTab_GenerateDocTypesInfoButton_Click);
            CorrectDocTypesTab_LoadDocTypesInfoFromDBButton = NewButton(CorrectDocTypesTab_LoadDocTypesInfoFromDBButton_Click);
            CorrectDocTypesTab_SaveDocTypesInfoToDBButton = NewButton(CorrectDocTypesTab_SaveDocTypesInfoToDBButton_Click);
            CorrectDocTypesTab_AutoGenerateButton = NewButton(CorrectDocTypesTab_AutoGenerateButton_Click);
            InitialCorrections_TabItem_DocTypes = NewTabItem(StackRows(DocTypesCorrectionTable,
                ButtonBar(CorrectDocTypesTab_GenerateDocTypesInfoButton, CorrectDocTypesTab_LoadDocTypesInfoFromDBButton, CorrectDocTypesTab_SaveDocTypesInfoToDBButton, CorrectDocTypesTab_AutoGenerateButton)));

            FolderTypesCorrectionTable = NewTable(null);
            CorrectFolderTypesTab_GenerateFolderTypesInfoButton = NewButton(CorrectFolderTypesTab_GenerateFolderTypesInfoButton_Click);
            CorrectFolderTypesTab_LoadFolderTypesInfoFromDBButton = NewButton(CorrectFolderTypesTab_LoadFolderTypesInfoFromDBButton_Click);
            CorrectFolderTypesTab_SaveFolderTypesInfoToDBButton = NewButton(CorrectFolderTypesTab_SaveFolderTypesInfoToDBButton_Click);
            CorrectFolderTypesTab_AutoGenerateButton = NewButton(CorrectFolderTypesTab_AutoGenerateButton_Click);
            InitialCorrections_TabItem_FolderTypes = NewTabItem(StackRows(FolderTypesCorrectionTable,
                ButtonBar(CorrectFolderTypesTab_GenerateFolderTypesInfoButton, CorrectFolderTypesTab_LoadFolderTypesInfoFromDBButton, CorrectFolderTypesTab_SaveFolderTypesInfoToDBButton, CorrectFolderTypesTab_AutoGenerateButton)));

            RouteSystemCorrectionTable = NewTable(null);
            FixRouteSysTab_GenerateInfoButton = NewButton(FixRouteSysTab_GenerateInfoButton_Click);
            FixRouteSysTab_LoadInfoFromDBButton = NewButton(FixRouteSysTab_LoadInfoFromDBButton_Click);
            FixRouteSysTab_SaveInfoToDBButton = NewButton(FixRouteSysTab_SaveInfoToDBButton_Click);
            InitialCorrection_TabItem_RouteSystem = NewTabItem(StackRows(RouteSystemCorrectionTable,
                ButtonBar(FixRouteSysTab_GenerateInfoButton, FixRouteSysTab_LoadInfoFromDBButton, FixRouteSysTab_SaveInfoToDBButton)));

            EORouteSystemCorrectionTable = NewTable(null);
            FixEoRouteSysTab_GenerateInfoButton = NewButton(FixEoRouteSysTab_GenerateInfoButton_Click);
            FixEoRouteSysTab_LoadInfoFromDBButton = NewButton(FixEoRouteSysTab_LoadInfoFromDBButton_Click);
            FixEoRouteSysTab_SaveInfoToDBButton = NewButton(FixEoRouteSysTab_SaveInfoToDBButton_Click);
            InitialCorrection_TabItem_EoRouteSystem = NewTabItem(StackRows(EORouteSystemCorrectionTable,
                ButtonBar(FixEoRouteSysTab_GenerateInfoButton, FixEoRouteSysTab_LoadInfoFromDBButton, FixEoRouteSysTab_SaveInfoToDBButton)));

            RouteStepDataCorrectionTable = NewTable(null);
            FixRouteStepTab_GenerateInfoButton = NewButton(FixRouteStepTab_GenerateInfoButton_Click);
            FixRouteStepTab_LoadInfoFromDBButton = NewButton(FixRouteStepTab_LoadInfoFromDBButton_Click);
            FixRouteStepTab_SaveInfoToDBButton = NewButton(FixRouteStepTab_SaveInfoToDBButton_Click);
            InitialCorrection_TabItem_RouteStepData = NewTabItem(StackRows(RouteStepDataCorrectionTable,
                ButtonBar(FixRouteStepTab_GenerateInfoButton, FixRouteStepTab_LoadInfoFromDBButton, FixRouteStepTab_SaveInfoToDBButton)));

            EORouteStepDataCorrectionTable = NewTable(null);
            FixEORouteStepDataTab_GenerateInfoButton = NewButton(FixEORouteStepDataTab_GenerateInfoButton_Click);
            FixEORouteStepDataTab_LoadInfoFromDBButton = NewButton(FixEORouteStepDataTab_LoadInfoFromDBButton_Click);
            FixEORouteStepDataTab_SaveInfoToDBButton = NewButton(FixEORouteStepDataTab_SaveInfoToDBButton_Click);
            InitialCorrection_TabItem_EoRouteStepData = NewTabItem(StackRows(EORouteStepDataCorrectionTable,
                ButtonBar(FixEORouteStepDataTab_GenerateInfoButton, FixEORouteStepDataTab_LoadInfoFromDBButton, FixEORouteStepDataTab_SaveInfoToDBButton)));

            InitialCorrections_TabControl = NewTabControl(FixUsers_TabItem_Users, InitialCorrections_TabItem_DocTypes, InitialCorrections_TabItem_FolderTypes,
                InitialCorrection_TabItem_RouteSystem, InitialCorrection_TabItem_EoRouteSystem, InitialCorrection_TabItem_RouteStepData, InitialCorrection_TabItem_EoRouteStepData);
            TabItem_PreCorrections_I = NewTabItem(InitialCorrections_TabControl);

            // Corrections
            MappingRulesTab_GenerateMappingRulesButton = NewButton(MappingRulesTab_GenerateMappingRulesButton_Click);
            MappingRulesTab_LoadMappingRulesFromDBButton = NewButton(MappingRulesTab_LoadMappingRulesFromDBButton_Click);
            MappingRulesTab_SaveMappingRulesToDBButton = NewButton(MappingRulesTab_SaveMappingRulesToDBButton_Click);
            MappingRulesTab_AddRuleButton = NewButton(MappingRulesTab_AddRuleButton_Click);
            MappingRulesTab_DeleteRuleButton = NewButton(MappingRulesTab_DeleteRuleButton_Click);
            MappingRulesTable = NewTable(MappingRulesTable_ItemsSelectionChanged);
            MappingRulesHeaderGrid = new Grid();
            MappingRulesDetailsGrid = new Grid();
            Corrections_TabItem_MappingRules = NewTabItem(StackRows(
                ButtonBar(MappingRulesTab_GenerateMappingRulesButton, MappingRulesTab_LoadMappingRulesFromDBButton, MappingRulesTab_SaveMappingRulesToDBButton,
                    MappingRulesTab_AddRuleButton, MappingRulesTab_DeleteRuleButton),
                SideBySide(MappingRulesTable, StackRows(MappingRulesHeaderGrid, MappingRulesDetailsGrid))));

            MasksTab_GenerateMasksButton = NewButton(MasksTab_GenerateMasksButton_Click);
            MasksTab_LoadMaskDefinitionsFromDBButton = NewButton(MasksTab_LoadMaskDefinitionsFromDBButton_Click);
            MasksTab_SaveMaskDefinitionsToDBButton = NewButton(MasksTab_SaveMaskDefinitionsToDBButton_Click);
            MasksTable = NewTable(MasksTable_ItemsSelectionChanged);
            MasksDbQueryTextBox = new TextBox();

            MasksTab_AddMaskButton = NewButton(MasksTab_AddMaskButton_Click);
            MasksTab_DeleteButton = NewButton(MasksTab_DeleteButton_Click);
            MigMasksTable = NewTable(MigMasksTable_ItemsSelectionChanged);
            Corrections_TabItem_TargetMask = NewTabItem(StackRows(ButtonBar(MasksTab_AddMaskButton, MasksTab_DeleteButton), MigMasksTable));

            MaskSegmentsTab_AddSegmentButton = NewButton(MaskSegmentsTab_AddSegmentButton_Click);
            MaskSegmentsTab_DeleteSegmentButton = NewButton(MaskSegmentsTab_DeleteSegmentButton_Click);
            MigMaskSegmentsTable = NewTable(MigMaskSegmentsTable_ItemsSelectionChanged);
            Corrections_TabItem_TargetMaskSegments = NewTabItem(StackRows(ButtonBar(MaskSegmentsTab_AddSegmentButton, MaskSegmentsTab_DeleteSegmentButton), MigMaskSegmentsTable));

            MaskConditionsTab_AddConditionButton = NewButton(MaskConditionsTab_AddConditionButton_Click);
            MaskConditionsTab_DeleteConditionButton = NewButton(MaskConditionsTab_DeleteConditionButton_Click);
            MigMaskConditionsTable = NewTable(MigMaskConditionsTable_ItemsSelectionChanged);
            Corrections_TabItem_TargetMaskConditions = NewTabItem(StackRows(ButtonBar(MaskConditionsTab_AddConditionButton, MaskConditionsTab_DeleteConditionButton), MigMaskConditionsTable));

            MasksProjectsTab_AddProjectButton = NewButton(MasksProjectsTab_AddProjectButton_Click);
            MasksProjectsTab_DeleteProjectButton = NewButton(MasksProjectsTab_DeleteProjectButton_Click);
            ProjMasksTable = NewTable(null);
            Corrections_TabItem_TargetMaskPLMProjects = NewTabItem(StackRows(ButtonBar(MasksProjectsTab_AddProjectButton, MasksProjectsTab_DeleteProjectButton), ProjMasksTable));

            MaskNextKeysTab_AddNextKeyButton = NewButton(MaskNextKeysTab_AddNextKeyButton_Click);
            MaskNextKeysTab_DeleteNextKeyButton = NewButton(MaskNextKeysTab_DeleteNextKeyButton_Click);
            MigMaskNextKeysTable = NewTable(MigMaskNextKeysTable_ItemsSelectionChanged);
            Corrections_TabItem_TargetMaskNextKeys = NewTabItem(StackRows(ButtonBar(MaskNextKeysTab_AddNextKeyButton, MaskNextKeysTab_DeleteNextKeyButton), MigMaskNextKeysTable));

            Corrections_TabControl_TargetMasks = NewTabControl(Corrections_TabItem_TargetMask, Corrections_TabItem_TargetMaskSegments, Corrections_TabItem_TargetMaskConditions,
                Corrections_TabItem_TargetMaskPLMProjects, Corrections_TabItem_TargetMaskNextKeys);
            Corrections_TabItem_Masks = NewTabItem(StackRows(
                ButtonBar(MasksTab_GenerateMasksButton, MasksTab_LoadMaskDefinitionsFromDBButton, MasksTab_SaveMaskDefinitionsToDBButton),
                SideBySide(MasksTable, MasksDbQueryTextBox),
                Corrections_TabControl_TargetMasks));

            SyncRulesTab_GenerateRulesButton = NewButton(SyncRulesTab_GenerateRulesButton_Click);
            SyncRulesTab_LoadSyncRulesInfoFromDBButton = NewButton(SyncRulesTab_LoadSyncRulesInfoFromDBButton_Click);
            SyncRulesTab_SaveSyncRulesInfoToDBButton = NewButton(SyncRulesTab_SaveSyncRulesInfoToDBButton_Click);
            SyncRulesTable = NewTable(null);
            SyncRulesTab_AddSyncRuleButton = NewButton(SyncRulesTab_AddSyncRuleButton_Click);
            SyncRulesTab_DeleteSyncRuleButton = NewButton(SyncRulesTab_DeleteSyncRuleButton_Click);
            MigSyncRulesTable = NewTable(MigSyncRulesTable_ItemsSelectionChanged);
            Corrections_TabItem_SyncRules = NewTabItem(StackRows(
                ButtonBar(SyncRulesTab_GenerateRulesButton, SyncRulesTab_LoadSyncRulesInfoFromDBButton, SyncRulesTab_SaveSyncRulesInfoToDBButton),
                SyncRulesTable,
                ButtonBar(SyncRulesTab_AddSyncRuleButton, SyncRulesTab_DeleteSyncRuleButton),
                MigSyncRulesTable));

            SecurityRulesTab_GenerateRulesButton = NewButton(SecurityRulesTab_GenerateRulesButton_Click);
            SecurityRulesTab_LoadSecurityRulesFromDBButton = NewButton(SecurityRulesTab_LoadSecurityRulesFromDBButton_Click);
            SecurityRulesTab_SaveSecurityRulesToDBButton = NewButton(SecurityRulesTab_SaveSecurityRulesToDBButton_Click);
            SecurityRulesTable = NewTable(SecurityRulesTable_ItemsSelectionChanged);
            SecRulesDBQueryTextBox = new TextBox();
            SecurityRulesTab_AddConditionButton = NewButton(SecurityRulesTab_AddConditionButton_Click);
            SecurityRulesTab_DeleteConditionButton = NewButton(SecurityRulesTab_DeleteConditionButton_Click);
            SecurityRulesConditionsTable = NewTable(SecurityRulesConditionsTable_ItemsSelectionChanged);
            Corrections_TabItem_SecurityRules = NewTabItem(StackRows(
                ButtonBar(SecurityRulesTab_GenerateRulesButton, SecurityRulesTab_LoadSecurityRulesFromDBButton, SecurityRulesTab_SaveSecurityRulesToDBButton),
                SideBySide(SecurityRulesTable, SecRulesDBQueryTextBox),
                ButtonBar(SecurityRulesTab_AddConditionButton, SecurityRulesTab_DeleteConditionButton),
                SecurityRulesConditionsTable));

            Corrections_TabControl = NewTabControl(Corrections_TabItem_MappingRules, Corrections_TabItem_Masks, Corrections_TabItem_SyncRules, Corrections_TabItem_SecurityRules);
            TabItem_PreCorrections_II = NewTabItem(Corrections_TabControl);

            // Pre-checks
            PreChecksTab_AddPreCheckButton = NewButton(PreChecksTab_AddPreCheckButton_Click);
            PreChecksTab_UndoPreCheckButton = NewButton(PreChecksTab_UndoPreCheckButton_Click);
            PreChecksTab_SavePreCheckButton = NewButton(PreChecksTab_SavePreCheckButton_Click);
            PreChecksTab_PerformPreChecksButton = NewButton(PreChecksTab_PerformPreChecksButton_Click);
            PreChecksTab_ResetPreChecksButton = NewButton(PreChecksTab_ResetPreChecksButton_Click);
            PreChecksTab_ValidateAsciiFileNamesButton = NewButton(PreChecksTab_ValidateAsciiFileNames_Click);
            PreChecksTable = NewTable(null);
            TabItem_PreChecks_I = NewTabItem(StackRows(
                ButtonBar(PreChecksTab_AddPreCheckButton, PreChecksTab_UndoPreCheckButton, PreChecksTab_SavePreCheckButton,
                    PreChecksTab_PerformPreChecksButton, PreChecksTab_ResetPreChecksButton, PreChecksTab_ValidateAsciiFileNamesButton),
                PreChecksTable));

            // Pre-conversion operations
            PreConversionsTab_AddNewOperationButton = NewButton(PreConversionsTab_AddNewOperationButton_Click);
            PreConversionsTab_UndoOperationsButton = NewButton(PreConversionsTab_UndoOperationsButton_Click);
            PreConversionsTab_SaveOperationsButton = NewButton(PreConversionsTab_SaveOperationsButton_Click);
            PreConversionsTab_PerformOperationsButton = NewButton(PreConversionsTab_PerformOperationsButton_Click);
            PreConversionsTab_ResetButton = NewButton(PreConversionsTab_ResetButton_Click);
            PreConversionsProgressTextblock = new TextBlock();
            PreConversionsProgressTextblock.SetBinding(TextBlock.TextProperty, "PreConversionsProgressInfo");
            PreConversionsTable = NewTable(null);
            TabItem_PreconvOperations = NewTabItem(StackRows(
                ButtonBar(PreConversionsTab_AddNewOperationButton, PreConversionsTab_UndoOperationsButton, PreConversionsTab_SaveOperationsButton,
                    PreConversionsTab_PerformOperationsButton, PreConversionsTab_ResetButton),
                PreConversionsProgressTextblock,
                PreConversionsTable));

            // Export as XML
            ExportTab_ExportRolesAndRoleActionsButton = NewButton(ExportTab_ExportRolesAndRoleActionsButton_Click);
            ExportTab_ExportPermissionsForPreferencesButton = NewButton(ExportTab_ExportPermissionsForPreferencesButton_Click);
            ExportTab_ExportMappingRulesButton = NewButton(ExportTab_ExportMappingRulesButton_Click);
            ExportTab_ExportMaskDefinitionButton = NewButton(ExportTab_ExportMaskDefinitionButton_Click);
            ExportTab_ExportSyncRulesButton = NewButton(ExportTab_ExportSyncRulesButton_Click);
            ExportTab_ExportSecurityRulesButton = NewButton(ExportTab_ExportSecurityRulesButton_Click);
            ExportTab_ExportTextDataAsXMLButton = NewButton(ExportTab_ExportTextDataAsXMLButton_Click);
            ThumbNailImages_FromDate_DatePicker = new DatePicker();
            ThumbNailImages_ToDate_DatePicker = new DatePicker();
            ThumbnailImages_Regenerate_CheckBox = NewCheckBox(null);
            ExportTab_ExportThumbnailImagesButton = NewButton(ExportTab_ExportThumbnailImagesButton_Click);
            TabItem_ExportAsXML = NewTabItem(StackRows(
                ButtonBar(ExportTab_ExportRolesAndRoleActionsButton, ExportTab_ExportPermissionsForPreferencesButton, ExportTab_ExportMappingRulesButton, ExportTab_ExportMaskDefinitionButton,
                    ExportTab_ExportSyncRulesButton, ExportTab_ExportSecurityRulesButton, ExportTab_ExportTextDataAsXMLButton),
                ButtonBar(ThumbNailImages_FromDate_DatePicker, ThumbNailImages_ToDate_DatePicker, ThumbnailImages_Regenerate_CheckBox, ExportTab_ExportThumbnailImagesButton)));

            PreChecksTab_AnalyzeObjectRevisionsButton = NewButton(PreChecksTab_AnalyzeObjectRevisionsButton_Click);
            TabItem_PreChecks_II = NewTabItem(StackRows(ButtonBar(PreChecksTab_AnalyzeObjectRevisionsButton)));

            // Target system tables
            tctableinfo = NewTable(TcTablesInfoTab_ItemsSelectionChanged);
            tctable = NewTable(null);
            tcTablesTab_LoadInfoFromDBButton = NewButton(tcTablesTab_LoadInfoFromDBButton_Click);
            TabItem_tcTables = NewTabItem(StackRows(SideBySide(tctableinfo, tctable), ButtonBar(tcTablesTab_LoadInfoFromDBButton)));

            // Tasks to do
            ToDoTab_AddToDoItemButton = NewButton(ToDoTab_AddToDoItemButton_Click);
            ToDoTab_DeleteToDoItemButton = NewButton(ToDoTab_DeleteToDoItemButton_Click);
            ToDoTab_SaveToDoItemsButton = NewButton(ToDoTab_SaveToDoItemsButton_Click);
            TasksToDoTable = NewTable(TasksToDoTable_ItemsSelectionChanged);
            TabItem_TasksToDo = NewTabItem(StackRows(ButtonBar(ToDoTab_AddToDoItemButton, ToDoTab_DeleteToDoItemButton, ToDoTab_SaveToDoItemsButton), TasksToDoTable));

            // Text help
            GeneralTab_LoadTextHelpLinesButton = NewButton(GeneralTab_LoadTextHelpLinesButton_Click);
            GeneralTab_SaveTextHelpLinesButton = NewButton(GeneralTab_SaveTextHelpLinesButton_Click);
            GeneralTab_TextHelpLinesTable = NewTable(null);
            TabItem_TextHelp = NewTabItem(StackRows(ButtonBar(GeneralTab_LoadTextHelpLinesButton, GeneralTab_SaveTextHelpLinesButton), GeneralTab_TextHelpLinesTable));

            AddTabItems(tabControl1, TabItem_General, TabItem_Database, TabItem_Components, TabItem_Settings, TabItem_Standard, TabItem_Customized,
                TabItem_PreLoadedData, TabItem_TextFields, TabItem_MetaDataTab, TabItem_Vaults, TabItem_PreCorrections_I, TabItem_PreCorrections_II,
                TabItem_PreChecks_I, TabItem_PreconvOperations, TabItem_ExportAsXML, TabItem_PreChecks_II, TabItem_tcTables, TabItem_TasksToDo, TabItem_TextHelp);

            IsBusy_Grid = new Grid();

            ContextHelp_Label = new TextBlock();
            ContextHelp_TextBox = new TextBox();
            flowDocumentViewer = new FlowDocumentScrollViewer();
            ContextualHelp_ExpanderControl = new Expander { Content = StackRows(ContextHelp_Label, ContextHelp_TextBox, flowDocumentViewer) };

            DockPanel mainPanel = new DockPanel();
            DockPanel.SetDock(ContextualHelp_ExpanderControl, Dock.Right);
            mainPanel.Children.Add(ContextualHelp_ExpanderControl);
            mainPanel.Children.Add(tabControl1);

            Grid root = new Grid();
            root.Children.Add(mainPanel);
            root.Children.Add(IsBusy_Grid);
            Content = root;
        }

        /// <summary>
        /// Every button gets a 2-unit margin on all sides; a null handler leaves Click
        /// unsubscribed, though each call in InitializeComponent passes one.
        /// </summary>
        private static Button NewButton(RoutedEventHandler click)
        {
            Button button = new Button { Margin = new Thickness(2) };
            // Guarding on null avoids subscribing nothing and lets callers build a button with no
            // click behaviour.
            if (click != null)
                button.Click += click;
            return button;
        }

        /// <summary>
        /// Mirrors NewButton for checkboxes; ThumbnailImages_Regenerate_CheckBox passes null and so
        /// has no Click subscription.
        /// </summary>
        private static CheckBox NewCheckBox(RoutedEventHandler click)
        {
            CheckBox checkBox = new CheckBox { Margin = new Thickness(2) };
            if (click != null)
                checkBox.Click += click;
            return checkBox;
        }

        /// <summary>
        /// Callers pass null for tables whose selection is not wired here, such as detail tables
        /// beside a selectable list.
        /// </summary>
        private static Integration.Controls.Table NewTable(EventHandler<ItemsSelectionChangedEventArgs> itemsSelectionChanged)
        {
            Integration.Controls.Table table = new Integration.Controls.Table();
            // ItemsSelectionChanged comes from Integration.Controls.Table; it is subscribed only
            // when a handler is supplied.
            if (itemsSelectionChanged != null)
                table.ItemsSelectionChanged += itemsSelectionChanged;
            return table;
        }

        /// <summary>
        /// Sets only Content; no header is assigned in this method.
        /// </summary>
        private static TabItem NewTabItem(UIElement content)
        {
            return new TabItem { Content = content };
        }

        /// <summary>
        /// Returns a new TabControl whose items keep the order of the arguments.
        /// </summary>
        private static TabControl NewTabControl(params TabItem[] items)
        {
            TabControl tabControl = new TabControl();
            AddTabItems(tabControl, items);
            return tabControl;
        }

        /// <summary>
        /// Shared by NewTabControl and by InitializeComponent for the top-level tabControl1; items
        /// are appended after any already present.
        /// </summary>
        private static void AddTabItems(TabControl tabControl, params TabItem[] items)
        {
            foreach (TabItem item in items)
                tabControl.Items.Add(item);
        }

        /// <summary>
        /// A horizontal StackPanel that does not wrap, so children wider than the space left are
        /// clipped. It accepts any UIElement, which is how date pickers and a checkbox share a bar.
        /// </summary>
        private static StackPanel ButtonBar(params UIElement[] children)
        {
            StackPanel panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            foreach (UIElement child in children)
                panel.Children.Add(child);
            return panel;
        }

        /// <summary>
        /// Lays children top to bottom, one Grid row each, in argument order. For example,
        /// StackRows(ButtonBar(...), ComponentsProgressTextblock, ComponentsTable) makes rows Auto,
        /// Auto and 1*, so the table takes all the height left.
        /// </summary>
        private static Grid StackRows(params UIElement[] children)
        {
            Grid grid = new Grid();
            for (int i = 0; i < children.Length; i++)
            {
                UIElement child = children[i];
                // Tables, tab controls, grids and the flow document viewer stretch; everything
                // else, including ButtonBar's StackPanel and TextBoxes, sizes to content. Nested
                // StackRows and SideBySide results are Grids, so they stretch too.
                bool fill = child is Integration.Controls.Table || child is TabControl || child is Grid || child is FlowDocumentScrollViewer;
                // Star rows split the leftover height equally. On the Masks tab, the ButtonBar row
                // is Auto, and the SideBySide grid and the TabControl each get 1*, so each takes
                // half of what remains.
                grid.RowDefinitions.Add(new RowDefinition { Height = fill ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                // The row index must match the row just added, so child i lands in the i-th
                // definition.
                Grid.SetRow(child, i);
                grid.Children.Add(child);
            }
            return grid;
        }

        /// <summary>
        /// Lays children left to right in a single-row Grid, one column each.
        /// </summary>
        private static Grid SideBySide(params UIElement[] children)
        {
            Grid grid = new Grid();
            for (int i = 0; i < children.Length; i++)
            {
                // A ColumnDefinition defaults to a width of 1*, so columns share the width
                // equally: three tables each get one third.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                Grid.SetColumn(children[i], i);
                grid.Children.Add(children[i]);
            }
            return grid;
        }
    }
}
