/*
 * Handles the main window's button clicks and grid selection changes. Click handlers read input
 * from the window's controls and call the view model. Selection handlers record the selected item
 * in a window property and fill a subset collection from it. Most export, generate, save and
 * update buttons on the Standard and Custom mapping tabs run their view model action, then
 * ViewModel.Initialize(), then InitializeCollections(), which sets the window's selected-item
 * properties to null and empties its subset collections. Generate buttons on the rule and fix tabs
 * run the generation and then the matching load. Selection handlers take the first added item as
 * the new selection.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using Integration.Controls;


namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Interaction logic for MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Resets the window-side state that is built from view model data. Each selected-item
        /// property set here becomes null and each subset collection is emptied, grouped by tab.
        /// Handlers call it right after ViewModel.Initialize(), so no grid keeps a selection or
        /// subset built before that call. It changes only window properties, not the view model's
        /// collections, and any property not set here keeps its value.
        /// </summary>
        public void InitializeCollections()
        {
            #region /* StandardTab_SourceListTypes_Table Collections */

            #region /* StandardTab_SourceListsValues_Table Collection */

            // The selected source list and its values subset are reset together. The subset is
            // refilled only by StandardTab_SourceListTypes_Table_ItemsSelectionChanged.
            StandardTab_SelectedSourceList = null;
            StandardTab_SourceListValuesSubsetColl.Clear();

            #endregion

            #endregion /* StandardTab_SourceListTypes_Table Collections */

            #region /* StandardTab_SourceTablesList_Table Collections */

            #region /* StandardTab_SourceTablesFields_Table Collection */

            // The selected source table and its fields subset are reset together.
            // StandardTab_SourceTablesList_Table_ItemsSelectionChanged refills the subset on the
            // next selection.
            StandardTab_SelectedSourceTable = null;
            StandardTab_SourceTableFieldsSubsetColl.Clear();

            #endregion

            #endregion /* StandardTab_SourceTablesList_Table Collections */

            #region /* StandardTab_SourceObjectDefAndLinkDefsList_Table Collection */

            #region /* StandardTab_SourceObjectAttrDefsList_Table Collection */

            // The selected logical object and its attribute subset are reset together. The subset
            // is rebuilt by filtering the view model's attribute list when a new object is
            // selected.
            StandardTab_SelectedLogicalObjectDef = null;
            StandardTab_LogicalObjectsAttrsListSubsetColl.Clear();

            #endregion

            #endregion

            #region /* CustomTab_SourceObjectDefAndLinkDefsList_Table Collection */

            #region /* CustomTab_SourceObjectAttrDefsList_Table Collection */

            // Custom-tab counterpart of the logical object selection and attribute subset above.
            CustomTab_SelectedLogicalObjectDef = null;
            CustomTab_LogicalObjectsAttrsListSubsetColl.Clear();

            #endregion
            
            #endregion

            #region /* StandardTab_tcTablesList_Table Collection */

            // This region resets only the subset. No selected-item property for this tab is set
            // here.
            TcTablesTab_SubsetColl.Clear();

            #endregion

            #region /* StandardListTypesMappingTab_SelectedListTypesMapping Collections */

            #region /* StandardTab_TargetListTypes_Table Collections */

            #region /* StandardTab_TargetListsValues_Table Collection */

            StandardTab_SelectedTargetList = null;
            StandardTab_TargetListValuesSubsetColl.Clear();

            #endregion

            #endregion /* StandardTab_TargetListTypes_Table Collections */

            #region /* StandardTab_TargetTablesList_Table Collections */

            #region /* StandardTab_TargetTablesFields_Table Collection */

            StandardTab_SelectedTargetTable = null;
            StandardTab_TargetTableFieldsSubsetColl.Clear();

            #endregion

            #endregion /* StandardTab_TargetTablesList_Table Collections */


            #region /* StandardListTypesMappingTab_SelectedListTypesMapping Collections */

            #region /* StandardListTypesMappingTab_SelectedListsValuesMapping Collections */

            // The three list-type mapping selections (source, target and the mapping row) are
            // reset together. No subset collection belongs to them.
            StandardListTypesMappingTab_SelectedSourceListType = null;
            StandardListTypesMappingTab_SelectedTargetListType = null;
            StandardListTypesMappingTab_SelectedListTypesMapping = null;

            #endregion

            #endregion

            #endregion

            #region /* StandardListValuesMappingTab_SelectedListValuesMapping Collections */

            // List-value mapping state: three selections and two subsets, reset together so the
            // subsets are not left holding rows of a mapping that is no longer selected.
            StandardListValuesMappingTab_SelectedListMapping = null;
            StandardListValuesMappingTab_SelectedListValueMapping = null;
            StandardListValuesMappingTab_SelectedTargetListValue = null;
            StandardListValuesMappingTab_ListValueMappingSubsetColl.Clear();
            StandardListValuesMappingTab_TargetListValuesSubsetColl.Clear();

            #endregion

            #region /* StandardTablesMapping_SelectedTablesMapping Collections */

            // The tables-mapping tab has only selections to reset.
            StandardTablesMapping_SelectedProvTableMapping = null;
            StandardTablesMapping_SelectedSourceTable = null;

            #endregion

            #region /* StandardFieldsMappingTab_SelectedFieldsMapping Collections */

            #region /* StandardFieldsMappingTab_SelectedFieldsMapping Collections */

            // The selected table mapping, the selected field mapping and the field-mapping subset
            // form one group. The source-field selection and its subset below form another.
            StandardFieldsMappingTab_SelectedProvTableMapping = null;
            StandardFieldsMappingTab_SelectedProvFieldMapping = null;
            StandardFieldsMappingTab_ProvFieldsMappingSubsetColl.Clear();

            #endregion

            #region /* StandardFieldsMappingTab_SelectedSourceTable Collections */

            StandardFieldsMappingTab_SelectedSourceField = null;
            StandardFieldsMappingTab_SourceTableFieldsSubsetColl.Clear();

            #endregion

            #endregion

            #region /* MigProfileTab_Selected_IxmebexLnTable Collections */

            // The selected profile table is reset together with its field mapping rules subset.
            MigProfileTab_Selected_IxmebexLnTable = null;
            MigProfileTab_IxmebexLnFieldMappingRulesSubsetColl.Clear();

            #endregion

            #region /* CustomTab_SourceListTypes_Table Collections */
               
            #region /* CustomTab_AvailableSourceListsValues_Table Collection */

            // The available source list has both a custom and a standard values subset to empty.
            // The newly added and missing groups below each have only a custom subset.
            CustomTab_SelectedAvailableSourceList = null;
            CustomTab_AvailableCustomSourceListValuesSubsetColl.Clear();
            CustomTab_AvailableStandardSourceListValuesSubsetColl.Clear();

            #endregion

            #region /* CustomTab_NewlyAddedSourceListsValues_Table Collection */

            CustomTab_SelectedNewlyAddedSourceList = null;
            CustomTab_NewlyAddedCustomSourceListValuesSubsetColl.Clear();
            // No need to store standard source list values here

            #endregion

            #region /* CustomTab_MissingSourceListsValues_Table Collection */

            CustomTab_SelectedMissingSourceList = null;
            CustomTab_MissingSourceListValuesSubsetColl.Clear();
            // No need to store standard source list values here

            #endregion

            #endregion

            #region /* CustomTab_TargetListTypes_Table Collections */

            #region /* CustomTab_AvailableTargetListsValues_Table Collection */

            CustomTab_SelectedAvailableTargetList = null;
            // For the available target list, both value subsets are emptied. The related selection
            // is set to null on the line above.
            CustomTab_AvailableCustomTargetListValuesSubsetColl.Clear();
            CustomTab_AvailableStandardTargetListValuesSubsetColl.Clear();

            #endregion

            #region /* CustomTab_NewlyAddedTargetListsValues_Table Collection */

            CustomTab_SelectedNewlyAddedTargetList = null;
            CustomTab_NewlyAddedCustomTargetListValuesSubsetColl.Clear();
            // No need to store standard target list values here

            #endregion

            #region /* CustomTab_MissingTargetListsValues_Table Collection */

            CustomTab_SelectedMissingTargetList = null;
            CustomTab_MissingTargetListValuesSubsetColl.Clear();
            // No need to store standard target list values here

            #endregion

            #endregion

            #region /* CustomTab_SourceTablesList_Table Collections */

            #region /* CustomTab_AvailableSourceTablesFields_Table Collection */

            CustomTab_SelectedAvailableSourceTable = null;
            // The available source table has both a custom and a standard fields subset to empty.
            CustomTab_AvailableCustomSourceTableFieldsSubsetColl.Clear();
            CustomTab_AvailableStandardSourceTableFieldsSubsetColl.Clear();

            #endregion

            #region /* CustomTab_NewlyAddedSourceTablesFields_Table Collection */

            CustomTab_SelectedNewlyAddedSourceTable = null;
            CustomTab_NewlyAddedCustomSourceTableFieldsSubsetColl.Clear();
            // No need to store standard source table fields here

            #endregion

            #region /* CustomTab_MissingSourceTablesFields_Table Collection */

            CustomTab_SelectedMissingSourceTable = null;
            CustomTab_MissingSourceTableFieldsSubsetColl.Clear();
            // No need to store standard source table fields here

            #endregion

            #endregion

            #region /* CustomTab_TargetTablesList_Table Collections */

            #region /* CustomTab_AvailableTargetTablesFields_Table Collection */

            CustomTab_SelectedAvailableTargetTable = null;
            // The available target table has both a custom and a standard fields subset to empty.
            CustomTab_AvailableCustomTargetTableFieldsSubsetColl.Clear();
            CustomTab_AvailableStandardTargetTableFieldsSubsetColl.Clear();

            #endregion

            #region /* CustomTab_NewlyAddedTargetTablesFields_Table Collection */

            CustomTab_SelectedNewlyAddedTargetTable = null;
            CustomTab_NewlyAddedCustomTargetTableFieldsSubsetColl.Clear();
            // No need to store standard target table fields here

            #endregion

            #region /* CustomTab_MissingTargetTablesFields_Table Collection */

            CustomTab_SelectedMissingTargetTable = null;
            CustomTab_MissingTargetTableFieldsSubsetColl.Clear();
            // No need to store standard target table fields here

            #endregion

            #endregion


            #region /* CustomListTypesMappingTab_SelectedListTypesMapping Collections */

            #region /* CustomTab_TargetListTypes_Table Collections */

            #region /* CustomTab_TargetListsValues_Table Collection */

            CustomTab_SelectedTargetList = null;
            CustomTab_TargetListValuesSubsetColl.Clear();

            #endregion

            #endregion /* CustomTab_TargetListTypes_Table Collections */

            #region /* CustomTab_TargetTablesList_Table Collections */

            #region /* CustomTab_TargetTablesFields_Table Collection */

            CustomTab_SelectedTargetTable = null;
            CustomTab_TargetTableFieldsSubsetColl.Clear();

            #endregion

            #endregion /* CustomTab_TargetTablesList_Table Collections */


            // Custom list-type mapping selections, reset in the same way as their standard
            // counterparts.
            CustomListTypesMappingTab_SelectedSourceListType = null;
            CustomListTypesMappingTab_SelectedTargetListType = null;
            CustomListTypesMappingTab_SelectedListTypesMapping = null;
            #endregion

            #region /* CustomListValuesMappingTab_SelectedListValuesMapping Collections */

            // Custom list-value mapping state, the same three-selection, two-subset group as on
            // the standard side.
            CustomListValuesMappingTab_SelectedListMapping = null;
            CustomListValuesMappingTab_SelectedListValueMapping = null;
            CustomListValuesMappingTab_SelectedTargetListValue = null;
            CustomListValuesMappingTab_ListValueMappingSubsetColl.Clear();
            CustomListValuesMappingTab_TargetListValuesSubsetColl.Clear();

            #endregion

            #region /* CustomTablesMapping_SelectedTablesMapping Collections */

            CustomTablesMapping_SelectedProvTableMapping = null;
            CustomTablesMapping_SelectedSourceTable = null;

            #endregion

            #region /* CustomFieldsMappingTab_SelectedFieldsMapping Collections */

            #region /* CustomFieldsMappingTab_SelectedProvTableMapping Collections */

            // Custom field-mapping group, matching the standard one: two selections and the
            // field-mapping subset.
            CustomFieldsMappingTab_SelectedProvTableMapping = null;
            CustomFieldsMappingTab_SelectedProvFieldMapping = null;
            CustomFieldsMappingTab_ProvFieldsMappingSubsetColl.Clear();

            #endregion

            #region /* CustomFieldsMappingTab_SelectedSourceTable Collections */

            CustomFieldsMappingTab_SelectedSourceField = null;
            CustomFieldsMappingTab_SourceTableFieldsSubsetColl.Clear();

            #endregion
            
            #endregion

            #region /* MigMasksTab_Collections */

            // The mask subsets, the project mask subset and the selected mask are reset.
            // MasksTab_SaveMaskDefinitionsToDBButton_Click later rebuilds four of these subsets
            // for a selected mask.
            MigMaskSubsetColl.Clear();
            MigMaskSegmentSubsetColl.Clear();
            MigMaskConditionSubsetColl.Clear();
            ProjMaskSubsetColl.Clear();
           MigMaskNextKeySubsetColl.Clear();
            SelectedMask = null;

            #endregion

            #region /* Security Rules Tab Collections */

            MigSecRulesConditionSubsetColl.Clear();

            #endregion

            #region /* To Do Lists Tab Collections */

            // These selections are cleared last. This region empties no subset alongside them.
            SelectedSecRule = null;
            SelectedTaskToDo = null;
            SelectedMigSyncRule = null;
            SelectedSecurityRuleCondition = null;
            SelectedMaskSegment = null;
            SelectedMaskCondition = null;
            SelectedMaskNextKey = null;
            SelectedMappingRule = null;

            #endregion
        }

        #region /* General Tab Methods */

        /// <summary>
        /// Appends an empty TabInfo to the view model's list. Saving is a separate button.
        /// </summary>
        private void GeneralTab_AddTabsInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.TabsInfoListColl.Add(new TabInfo());
        }

        private void GeneralTab_SaveTabsInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Runs the save only. No Initialize or window reset follows.
            ViewModel.SaveTabsInfoAsXML();
        }

        #endregion

        #region /* DB Settings */

        /// <summary>
        /// Reads the Standard database fields and hands them to the view model for
        /// DmDatabaseType.Standard. The password comes from the PasswordBox's Password property. No
        /// field is checked here, so empty boxes pass through as empty strings.
        /// </summary>
        private void StandardDB_SetConnectionDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            string server = StandardDB_Server_TextBox.Text;
            string userName = StandardDB_Username_TextBox.Text;
            string password = StandardDB_UserPassword_TextBox.Password;
            string database = StandardDB_Database_TextBox.Text;

            ViewModel.SetConnectionDetails(DmDatabaseType.Standard, server, userName, password, database);
        }

        private void DCADB_SetConnectionDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as the Standard handler, but reading the DCADB boxes.
            string server = DCADB_Server_TextBox.Text;
            string userName = DCADB_Username_TextBox.Text;
            string password = DCADB_UserPassword_TextBox.Password;
            string database = DCADB_Database_TextBox.Text;

            // The IXMEBEX fields map to the IXMEBEX_App database type.
            ViewModel.SetConnectionDetails(DmDatabaseType.IXMEBEX_App, server, userName, password, database);
        }

        private void CustomDB_SetConnectionDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom database counterpart, using DmDatabaseType.Custom.
            string server = CustomDB_Server_TextBox.Text;
            string userName = CustomDB_Username_TextBox.Text;
            string password = CustomDB_UserPassword_TextBox.Password;
            string database = CustomDB_Database_TextBox.Text;

            ViewModel.SetConnectionDetails(DmDatabaseType.Custom, server, userName, password, database);
        }

        private void StandardDB_TestConnectionDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            // Reads the same Standard boxes as the Set handler, but calls
            // TestAndSetConnectionDetails instead of SetConnectionDetails with the same arguments.
            string server = StandardDB_Server_TextBox.Text;
            string userName = StandardDB_Username_TextBox.Text;
            string password = StandardDB_UserPassword_TextBox.Password;
            string database = StandardDB_Database_TextBox.Text;

            ViewModel.TestAndSetConnectionDetails(DmDatabaseType.Standard, server, userName, password, database);
        }

        private void DCADB_TestConnectionDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            // The DCADB boxes again map to the IXMEBEX_App type, as in the DCADB Set handler.
            string server = DCADB_Server_TextBox.Text;
            string userName = DCADB_Username_TextBox.Text;
            string password = DCADB_UserPassword_TextBox.Password;
            string database = DCADB_Database_TextBox.Text;

            ViewModel.TestAndSetConnectionDetails(DmDatabaseType.IXMEBEX_App, server, userName, password, database);
        }

        private void CustomDB_TestConnectionDetailsButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom database counterpart of the test-and-set call.
            string server = CustomDB_Server_TextBox.Text;
            string userName = CustomDB_Username_TextBox.Text;
            string password = CustomDB_UserPassword_TextBox.Password;
            string database = CustomDB_Database_TextBox.Text;

            ViewModel.TestAndSetConnectionDetails(DmDatabaseType.Custom, server, userName, password, database);
        }

        #endregion

        #region /* StandardTab Methods */

        /// <summary>
        /// Export for the Standard type, then ViewModel.Initialize(), then InitializeCollections().
        /// The window reset runs last, so it clears selections after the view model has finished
        /// its initialization.
        /// </summary>
        private void ExportStandardSourceListTypesButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportSourceLists(DmDatabaseType.Standard);
            ViewModel.Initialize();
            InitializeCollections();
        }

        private void ExportStandardSourceTablesListButton_Click(object sender, RoutedEventArgs e)
        {
            // Standard table definitions export, followed by the same Initialize and window reset.
            ViewModel.ExportSourceTablesDefinitions(DmDatabaseType.Standard);
            ViewModel.Initialize();
            InitializeCollections();
        }

        private void ExportStandardSourceObjectDefAndLinkDefListButton_Click(object sender, RoutedEventArgs e)
        {
            // Standard logical object and link definition export. The Custom version is in the
            // CustomLogicalObj-LinkDefTab region.
            ViewModel.ExportLogicalObjectDefAndLinkDef(DmDatabaseType.Standard);
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* StandardListTypesMappingTab Methods */

        private void GenerateStandardTablesMappingListButton_Click(object sender, RoutedEventArgs e)
        {
            // The generation takes no database type. The usual Initialize and window reset follow.
            ViewModel.GenerateStandardTablesMappingColl();
            ViewModel.Initialize();
            InitializeCollections();
        }

        private void UpdateStandardListTypesMappingButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves the Standard list mapping, then runs Initialize and clears the window's
            // selections.
            ViewModel.SaveListMapping(DmDatabaseType.Standard);
            ViewModel.Initialize();
            InitializeCollections();
        }

        private void UpdateStandardTablesMappingButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves the Standard tables mapping, followed by the same reset pair.
            ViewModel.SaveTablesMapping(DmDatabaseType.Standard);
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* CustomTab Methods */

        private void ExportCustomSourceListTypesButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom counterpart of the source list export, with the same reset pair after it.
            ViewModel.ExportSourceLists(DmDatabaseType.Custom);
            ViewModel.Initialize();
            InitializeCollections();
        }

        private void ExportCustomSourceTablesListButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom counterpart of the table definitions export.
            ViewModel.ExportSourceTablesDefinitions(DmDatabaseType.Custom);
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* CustomListTypesMappingTab Methods */

        private void GenerateCustomListTypesMappingListButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom list mapping generation has no Standard twin in this file's handlers.
            ViewModel.GenerateCustomListMapping();
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* CustomTablesMappingTab Methods */

        private void GenerateCustomTablesMappingListButton_Click(object sender, RoutedEventArgs e)
        {
            // Generates the custom tables mapping information, then runs the reset pair.
            ViewModel.GenerateCustomTablesMappingInformation();
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* CustomLogicalObj-LinkDefTab Methods */
        
        private void ExportCustomSourceObjectDefAndLinkDefListButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom logical object export. It uses the same view model method as the Standard
            // button with DmDatabaseType.Custom.
            ViewModel.ExportLogicalObjectDefAndLinkDef(DmDatabaseType.Custom);
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* CustomListTypesMappingTab Methods */

        private void UpdateCustomListTypesMappingButton_Click(object sender, RoutedEventArgs e)
        {
            // Updates the custom list mapping collection, then runs the reset pair.
            ViewModel.UpdateCustomListMappingColl();
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* CustomTablesMappingTab Methods */

        private void UpdateCustomTablesMappingButton_Click(object sender, RoutedEventArgs e)
        {
            // Updates the custom tables mapping collection, then runs the reset pair.
            ViewModel.UpdateCustomTablesMappingColl();
            ViewModel.Initialize();
            InitializeCollections();
        }

        #endregion

        #region /* MigProfileTab Methods */

        private void ExportIXMEBEXProfileAsXmlList_Click(object sender, RoutedEventArgs e)
        {
            // Exports into ViewModel.IXMEBEXXmlDirectory through IXMEBEXTablesManager. Unlike the
            // mapping buttons, it calls neither Initialize nor InitializeCollections, so the
            // current selections stay.
            ViewModel.IXMEBEXTablesManager.ExportFromDB(ViewModel.IXMEBEXXmlDirectory);
        }

       #endregion

        #region /* Components Tab Methods */

        private void ComponentsTab_AddNewComponentButton_Click(object sender, RoutedEventArgs e)
        {
            // Appends an empty Component to the view model's list. It is kept only when the save
            // button runs.
            ViewModel.ComponentsColl.Add(new Component());
        }

        private void ComponentsTab_SaveComponentsButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes true to SaveComponentsListAsXML. The Pre-Checks and Pre-Conversions save
            // buttons also pass true to their own save methods.
            ViewModel.SaveComponentsListAsXML(true);
        }

        private void ComponentsTab_CreateComponentsButton_Click(object sender, RoutedEventArgs e)
        {
            // Creates the components through the view model. No reload or reset follows.
            ViewModel.CreateComponents();
        }

        private void ComponentsTab_VerifyComponentsButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("To be implemented.");
        }

        private void ComponentsTab_ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets component status and saves it in one view model call.
            ViewModel.ResetComponentsStatusAndSaveAsXML();
        }

        private void ComponentsTab_UndoComponentsButton_Click(object sender, RoutedEventArgs e)
        {
            // Undo has no action of its own: re-running ViewModel.Initialize() and resetting the
            // window's selections is the whole operation.
            ViewModel.Initialize();
            InitializeCollections();
        }

        private void ComponentsTab_DeleteComponentsButton_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the components through the view model. No reload or reset follows.
            ViewModel.DeleteComponents();
        }

        #endregion

        #region /* Settings Tab */

        /// <summary>
        /// Tracks the selected setting. The first added item becomes the selection, or null when
        /// the event adds none. The comments box's DataContext follows it, so that box binds to the
        /// selected setting, or to nothing when the selection is null.
        /// </summary>
        private void SettingsTab_SettingsTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            // Events are ignored while the DataContext is anything other than a
            // MainWindowViewModel. The other selection handlers below start with the same check.
            if (!(DataContext is MainWindowViewModel))
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // The as cast turns any item that is not a MigSetting into null.
            SettingsTab_SelectedMigSetting = selectedItem as MigSetting;
            SettingsTab_CommentsTextBox.DataContext = SettingsTab_SelectedMigSetting;
        }

        private void SettingsTab_AddNewButton_Click(object sender, RoutedEventArgs e)
        {
            MigSetting newSetting = new MigSetting();
            // New rows are marked RecordStatus.New so the Delete handler can take them out of the
            // list directly instead of marking them.
            newSetting.RecordStatus = RecordStatus.New;
            ViewModel.MigSettingsColl.Add(newSetting);
        }
        
        private void SettingsTab_DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected setting, the click does nothing.
            if (SettingsTab_SelectedMigSetting != null)
            {
                // A stored setting stays listed, marked Deleted, until the save deletes it.
                if (SettingsTab_SelectedMigSetting.RecordStatus == RecordStatus.New)
                    ViewModel.MigSettingsColl.Remove(SettingsTab_SelectedMigSetting);
                else
                    SettingsTab_SelectedMigSetting.RecordStatus = RecordStatus.Deleted;
                // The field is cleared, so a second click does nothing until the grid raises a new
                // selection.
                SettingsTab_SelectedMigSetting = null;
            }
        }

        private void SettingsTab_GenerateButton_Click(object sender, RoutedEventArgs e)
        {
            // Runs the generation and then the same load the Load button runs, so one click does
            // both. This tab has no Initialize or window reset.
            ViewModel.GenerateMigSettingsInfoFromDB();
            ViewModel.LoadMigSettingsInfoFromDB();
        }

        private void SettingsTab_LoadButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadMigSettingsInfoFromDB();
        }

        private void SettingsTab_SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves the settings list, including rows marked Deleted by the Delete handler,
            // through the view model.
            ViewModel.SaveMigSettingsInfoToDB();
        }

        #endregion

        #region /* Date Text Fields Tab Methods */

        private void GenerateTextFieldsQueriesListButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate and export are separate buttons. The export does not run a generation
            // first.
            ViewModel.GenerateTextFieldQueries();
        }

        private void ExportTextFieldsQueriesListButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportTextFieldQueries();
        }

        #endregion

        #region /* Fix Users Tab Methods */

        private void FixUsersTab_GenerateUsersMappingInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Same generate-then-load pairing as the Settings tab, for user mapping information.
            ViewModel.GenerateUsersMappingInfo();
            ViewModel.LoadUsersMappingInfoFromDB();
        }

        private void FixUsersTab_LoadUsersMappingInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadUsersMappingInfoFromDB();
        }

        private void FixUsersTab_SaveUsersMappingInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveUsersMappingInfoToDB();
        }
        
        #endregion

        #region /* Fix Document Types Tab Methods */

        private void CorrectDocTypesTab_GenerateDocTypesInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Generates document type mapping information and then loads it, in that order.
            ViewModel.GenerateDocumentTypesMappingInfo();
            ViewModel.LoadDocumentTypesMappingInfoFromDB();
        }

        private void CorrectDocTypesTab_LoadDocTypesInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadDocumentTypesMappingInfoFromDB();
        }

        private void CorrectDocTypesTab_SaveDocTypesInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveDocumentTypesMappingInfoToDB();
        }

        private void CorrectDocTypesTab_AutoGenerateButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AutoGenerateDocumentTypes();
        }

        #endregion

        #region /* Fix Folder Types Tab Methods */

        private void CorrectFolderTypesTab_GenerateFolderTypesInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Generates folder type mapping information and then loads it, in that order.
            ViewModel.GenerateFolderTypesMappingInfo();
            ViewModel.LoadFolderTypesMappingInfoFromDB();
        }

        private void CorrectFolderTypesTab_LoadFolderTypesInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadFolderTypesMappingInfoFromDB();
        }

        private void CorrectFolderTypesTab_SaveFolderTypesInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveFolderTypesMappingInfoToDB();
        }

        private void CorrectFolderTypesTab_AutoGenerateButton_Click(object sender, RoutedEventArgs e)
        {
            // As on the document types tab, auto-generation runs without a following load.
            ViewModel.AutoGenerateFolderTypes();
        }

        #endregion

        #region /* Fix RouteSys Tab Methods */

        private void FixRouteSysTab_GenerateInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for the RouteSys command mapping.
            ViewModel.GenerateRouteSysCmdMappingInfo();
            ViewModel.LoadRouteSysCmdMappingInfoFromDB();
        }

        private void FixRouteSysTab_LoadInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadRouteSysCmdMappingInfoFromDB();
        }

        private void FixRouteSysTab_SaveInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveRouteSysCmdInfoToDB();
        }
        
        #endregion

        #region /* Fix EORouteSys Tab Methods */

        private void FixEoRouteSysTab_GenerateInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for the EoRouteSys command mapping.
            ViewModel.GenerateEoRouteSysCmdMappingInfo();
            ViewModel.LoadEoRouteSysCmdMappingInfoFromDB();
        }

        private void FixEoRouteSysTab_LoadInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadEoRouteSysCmdMappingInfoFromDB();
        }

        private void FixEoRouteSysTab_SaveInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveEoRouteSysCmdInfoToDB();
        }
        
        #endregion

        #region /* Fix RouteStepData Tab Methods */

        private void FixRouteStepTab_GenerateInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for the route step data mapping.
            ViewModel.GenerateRouteStepDataMappingInfo();
            ViewModel.LoadRouteStepDataMappingInfoFromDB();
        }

        private void FixRouteStepTab_LoadInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadRouteStepDataMappingInfoFromDB();
        }

        private void FixRouteStepTab_SaveInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveRouteStepDataInfoToDB();
        }
        
        #endregion

        #region /* Fix EORouteStepData Tab Methods */

        private void FixEORouteStepDataTab_GenerateInfoButton_Click(object sender, RoutedEventArgs e)
        {
            // The two view model names differ in letter case: GenerateEoRouteStepDataMappingInfo,
            // then LoadEORouteStepDataMappingInfoFromDB.
            ViewModel.GenerateEoRouteStepDataMappingInfo();
            ViewModel.LoadEORouteStepDataMappingInfoFromDB();
        }

        private void FixEORouteStepDataTab_LoadInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadEORouteStepDataMappingInfoFromDB();
        }

        private void FixEORouteStepDataTab_SaveInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveEORouteStepDataInfoToDB();
        }
        
        #endregion

        #region /* TcTables Tab Methods */

        private void tcTablesTab_LoadInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            // This tab has only a load. InitializeCollections empties TcTablesTab_SubsetColl.
            ViewModel.LoadTcTablesInfoFromDB();
        }

        #endregion

        #region /* Pre-Checks Tab Methods */

        private void PreChecksTab_AddPreCheckButton_Click(object sender, RoutedEventArgs e)
        {
            // Appends an empty PreCheck. The save and perform steps are separate buttons.
            ViewModel.PreChecksColl.Add(new PreCheck());
        }

        private void PreChecksTab_SavePreCheckButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SavePreChecksListAsXML(true);
        }

        private void PreChecksTab_PerformPreChecksButton_Click(object sender, RoutedEventArgs e)
        {
            // One view model call decides between generating and executing the pre-checks.
            ViewModel.GenerateOrExecutePreChecks();
        }

        #endregion

        #region /* Pre-Conversions Tab Methods */

        private void PreConversionsTab_AddNewOperationButton_Click(object sender, RoutedEventArgs e)
        {
            // Appends an empty PreConvOperation to the list.
            ViewModel.PreConversionOperationsColl.Add(new PreConvOperation());
        }

        private void PreConversionsTab_SaveOperationsButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SavePreConversionOperationsListAsXML(true);
        }

        private void PreConversionsTab_PerformOperationsButton_Click(object sender, RoutedEventArgs e)
        {
            // One view model call decides between generating and executing the pre-conversion
            // data.
            ViewModel.GenerateOrExecutePreConversionData();
        }

        #endregion

        #region /* ToDo Sync Rules Tab Methods */

        private void ToDoTab_AddToDoItemButton_Click(object sender, RoutedEventArgs e)
        {
            // Appends an empty TaskToDo. Removal goes through SelectedTaskToDo, which
            // TasksToDoTable_ItemsSelectionChanged keeps current.
            ViewModel.TasksToDoColl.Add(new TaskToDo());
        }

        private void ToDoTab_DeleteToDoItemButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is removed without a selection.
            if (SelectedTaskToDo != null)
            {
                ViewModel.TasksToDoColl.Remove(SelectedTaskToDo);
            }
        }

        private void ToDoTab_SaveToDoItemsButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveTasksToDoAsXML();
        }

        /// <summary>
        /// Same pattern as the settings grid: the first added item, cast with as, or null
        /// otherwise.
        /// </summary>
        private void TasksToDoTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (!(DataContext is MainWindowViewModel))
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            SelectedTaskToDo = selectedItem as TaskToDo;
        }

        #endregion

        #region /* Export Tab Methods */

        private void ExportTab_ExportRolesAndRoleActionsButton_Click(object sender, RoutedEventArgs e)
        {
            // The export buttons in this region each make one view model call, with no reload or
            // window reset.
            ViewModel.ExportRolesData();
        }
        
        private void ExportTab_ExportPermissionsForPreferencesButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportPermissionPreferences();
        }
        
        private void ExportTab_ExportMappingRulesButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportMappingRulesData();
        }
        
        private void ExportTab_ExportMaskDefinitionButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportPreferredMaskInformation();
        }
        
        private void ExportTab_ExportSyncRulesButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportSyncRules();
        }

        private void ExportTab_ExportSecurityRulesButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportSecurityRules();
        }

        private void ExportTab_ExportTextDataAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ExportTextData();
        }
        
        private void ExportTab_ExportThumbnailImagesButton_Click(object sender, RoutedEventArgs e)
        {
            // SelectedDate is a nullable DateTime, so an empty picker passes null to
            // ExportThumbnailImages.
            var fromDt = ThumbNailImages_FromDate_DatePicker.SelectedDate;
            var toDt = ThumbNailImages_ToDate_DatePicker.SelectedDate;
            // IsChecked is a nullable bool. Comparing it with true maps both unchecked and
            // indeterminate to false.
            var regenImg = ThumbnailImages_Regenerate_CheckBox.IsChecked == true;

            ViewModel.ExportThumbnailImages(fromDt, toDt, regenImg);
        }

        #endregion

        #region /* Mapping Rules Tab Methods */

        private void MappingRulesTab_GenerateMappingRulesButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for mapping rules.
            ViewModel.GenerateMappingRulesInfo();
            ViewModel.LoadMappingRulesInfoFromDB();
        }

        private void MappingRulesTab_LoadMappingRulesFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadMappingRulesInfoFromDB();
        }

        private void MappingRulesTab_SaveMappingRulesToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveMappingRulesInfoToDB();
        }
        
        #endregion

        #region /* Migration Masks Tab Methods */

        private void MasksTab_GenerateMasksButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for mask definitions.
            ViewModel.GenerateMaskDefinitionsInfo();
            ViewModel.LoadMaskDefinitionsInfoFromDB();
        }

        private void MasksTab_LoadMaskDefinitionsFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadMaskDefinitionsInfoFromDB();
        }

        private void MasksTab_SaveMaskDefinitionsToDBButton_Click(object sender, RoutedEventArgs e)
        {
            // After the save, the detail lists for the selected mask are rebuilt from the view
            // model's full collections. With no mask selected there is nothing to rebuild, and the
            // subsets keep their contents.
            ViewModel.SaveMaskDefinitionsToDB();

            if (SelectedMask == null)
                return;

            // The id is read once and compared with each row's mask value in the four loops below.
            string selectedMaskId = SelectedMask.MASK_ID;

            // Clearing first means each subset ends up holding exactly the matching rows.
            // ProjMaskSubsetColl is not part of this rebuild.
            MigMaskSubsetColl.Clear();
            MigMaskSegmentSubsetColl.Clear();
            MigMaskConditionSubsetColl.Clear();
            MigMaskNextKeySubsetColl.Clear();

            // The MIG_MASKS rows that the save deleted leave the list too.
            foreach (MigMask mm in ViewModel.MigMaskColl)
            {
                // String.Compare with ignoreCase true matches ids that differ only in letter case,
                // so "m1" and "M1" count as the same mask. A null on both sides also compares
                // equal.
                if (String.Compare(mm.mask, selectedMaskId, true) == 0)
                {
                    MigMaskSubsetColl.Add(mm);
                }
            }

            // Refresh Mask Segment Ambiguous list
            foreach (MigMaskSegment mms in ViewModel.MigMaskSegmentColl)
            {
                if (String.Compare(mms.mask, selectedMaskId, true) == 0)
                {
                    MigMaskSegmentSubsetColl.Add(mms);
                }
            }

            // Refresh Mask Condition Ambiguous list
            foreach (MigMaskCondition mmc in ViewModel.MigMaskConditionColl)
            {
                if (String.Compare(mmc.mask, selectedMaskId, true) == 0)
                {
                    MigMaskConditionSubsetColl.Add(mmc);
                }
            }

            // Refresh Mask Next Key Ambiguous list
            foreach (MigMaskNextKey mmnk in ViewModel.MigMaskNextKeyColl)
            {
                if (String.Compare(mmnk.mask, selectedMaskId, true) == 0)
                {
                    MigMaskNextKeySubsetColl.Add(mmnk);
                }
            }
        }

        #endregion

        #region /* Sync Rules Tab Methods */

        private void SyncRulesTab_GenerateRulesButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for sync rules.
            ViewModel.GenerateSyncRulesDefinitionsInfo();
            ViewModel.LoadSyncRulesDefinitionsInfoFromDB();
        }

        private void SyncRulesTab_LoadSyncRulesInfoFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadSyncRulesDefinitionsInfoFromDB();
        }

        private void SyncRulesTab_SaveSyncRulesInfoToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveSyncRulesToDB();
        }
        
        #endregion

        #region /* Security Rules Tab Methods */

        private void SecurityRulesTab_GenerateRulesButton_Click(object sender, RoutedEventArgs e)
        {
            // Generate-then-load pair for security rules.
            ViewModel.GenerateSecurityRulesInfo();
            ViewModel.LoadSecurityRulesFromDB();
        }

        private void SecurityRulesTab_LoadSecurityRulesFromDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadSecurityRulesFromDB();
        }

        private void SecurityRulesTab_SaveSecurityRulesToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveSecurityRulesToDB();
        }

        #endregion

        /// <summary>
        /// Shows the values of the selected standard source list. The subset is emptied, then
        /// refilled with the selected SourceList's Values in order. When the event adds no item, or
        /// the item is not a SourceList, the selection is null and the subset stays empty.
        /// </summary>
        private void StandardTab_SourceListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (!(DataContext is MainWindowViewModel))
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // Clearing before the cast means a deselection also empties the values grid.
            if (StandardTab_SourceListValuesSubsetColl.Count > 0)
                StandardTab_SourceListValuesSubsetColl.Clear();

            StandardTab_SelectedSourceList = selectedItem as SourceList;
            if (StandardTab_SelectedSourceList == null)
                return;

            foreach (SourceListValue slv in StandardTab_SelectedSourceList.Values)
            {
                StandardTab_SourceListValuesSubsetColl.Add(slv);
            }
        }

        /// <summary>
        /// Same pattern for source tables: the subset receives the selected table's Fields, in
        /// order.
        /// </summary>
        private void StandardTab_SourceTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (!(DataContext is MainWindowViewModel))
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // The subset is cleared whether or not a new table follows, so selecting nothing
            // leaves the fields grid empty.
            StandardTab_SourceTableFieldsSubsetColl.Clear();

            StandardTab_SelectedSourceTable = selectedItem as SourceTable;
            if (StandardTab_SelectedSourceTable == null)
                return;

            foreach (SourceField sf in StandardTab_SelectedSourceTable.Fields)
            {
                StandardTab_SourceTableFieldsSubsetColl.Add(sf);
            }
        }

        /// <summary>
        /// Attributes are not read from the selected definition itself. The handler scans the view
        /// model's whole StandardSourceLogicalObjectAttrDefsColl and keeps the entries whose
        /// ObjTitle and LinkTitle both match the selection.
        /// </summary>
        private void StandardTab_SourceLogicalObjectsList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (!(DataContext is MainWindowViewModel))
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            StandardTab_LogicalObjectsAttrsListSubsetColl.Clear();

            StandardTab_SelectedLogicalObjectDef = selectedItem as LogicalObjectDef;
            if (StandardTab_SelectedLogicalObjectDef == null)
                return;

            foreach (LogicalObjAttrDef attrDef in ViewModel.StandardSourceLogicalObjectAttrDefsColl)
            {
                // Both titles are compared ignoring case. String.Compare treats two nulls as
                // equal, so an attribute with no LinkTitle matches a definition with no LinkTitle,
                // while a null title never matches a non-null one.
                if (String.Compare(attrDef.ObjTitle, StandardTab_SelectedLogicalObjectDef.ObjTitle, true) == 0 && 
                    String.Compare(attrDef.LinkTitle, StandardTab_SelectedLogicalObjectDef.LinkTitle, true) == 0)
                {
                    StandardTab_LogicalObjectsAttrsListSubsetColl.Add(attrDef);
                }
            }
        }
    }
}
