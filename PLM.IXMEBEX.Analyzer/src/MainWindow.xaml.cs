/*
 * Backs the main analyzer window: it creates and initializes the view model, makes it the
 * DataContext, fills the connection fields from saved settings and binds every grid to a
 * collection. Master grids bind straight to view model collections, while detail grids bind to the
 * window's own subset collections. The selection handlers refill those subsets from the chosen
 * master row. The remaining buttons hand work to the view model, except the connection test and
 * save, which build a connection string from the text boxes and open a SqlConnection directly.
 */
using Integration.Controls;
using PLM.IXMEBEX.Analyzer.DataModel;
using PLM.IXMEBEX.Analyzer.Models;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace PLM.IXMEBEX.Analyzer
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created in the constructor and also set as DataContext; the selection handlers read its
        /// detail collections.
        /// </summary>
        public MainWindowViewModel ViewModel;

        /// <summary>
        /// Each subset collection is bound as ItemsSource once in the constructor, so the handlers
        /// clear and refill the same instance; assigning a new collection to a field would leave
        /// its grid showing the old one.
        /// </summary>
        public ObservableCollection<object> ModifiedListTypeDetailsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedListTypeZzClassAttrsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> ModifiedListTypeObjDefAttrsSubsetColl = new ObservableCollection<object>();

        public ObservableCollection<object> NewlyAddedListTypeZzClassAttrsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> NewlyAddedListTypeObjDefAttrsSubsetColl = new ObservableCollection<object>();

        public ObservableCollection<object> MissingListTypeZzClassAttrsSubsetColl = new ObservableCollection<object>();
        public ObservableCollection<object> MissingListTypeObjDefAttrsSubsetColl = new ObservableCollection<object>();

        public ObservableCollection<object> ModifiedTableFieldsSubsetColl = new ObservableCollection<object>();

        /// <summary>
        /// Hold the last selected master row, or null when the selection is empty or the row is not
        /// of the expected type.
        /// </summary>
        ListType SelectedModifiedListType = null;
        BaseListType SelectedNewlyAddedListType = null;
        BaseListType SelectedMissingListType = null;

        TableList SelectedModifiedTableList = null;

        public MainWindow()
        {
            InitializeComponent();

            // Initialize runs before the assignments below, which read the view model's settings
            // and collections straight away.
            ViewModel = new MainWindowViewModel();
            ViewModel.Initialize();

            this.DataContext = ViewModel;

            // bind components table
            this.Server_TextBox.Text = ViewModel.UtilityViewModel.SettingsManager.CustomSourceDB_Server;
            this.Username_TextBox.Text = ViewModel.UtilityViewModel.SettingsManager.CustomSourceDB_User;
            // The password comes from ViewModel.Password, not from SettingsManager like the other
            // three fields, and goes into a PasswordBox through its Password property.
            this.UserPassword_TextBox.Password = ViewModel.Password;
            this.Database_TextBox.Text = ViewModel.UtilityViewModel.SettingsManager.CustomSourceDB_Database;
            // ItemsSource holds a reference to the collection object, so items later added to it
            // appear in the grid, but replacing the collection on the view model would not.
            this.ComponentsTable.ItemsSource = ViewModel.ComponentsColl;

            // bind ModifiedListTypes
            this.ModifiedListTypes_Table.ItemsSource = ViewModel.ModifiedListTypesColl;
            // Detail grids bind to the window's own subset collections rather than to the view
            // model's full collections, so each shows only rows for the selected master item.
            this.ModifiedDetailsListTypes_Table.ItemsSource = ModifiedListTypeDetailsSubsetColl;
            this.ModifiedListTypes_ZzClassAttr_Table.ItemsSource = ModifiedListTypeZzClassAttrsSubsetColl;
            this.ModifiedListTypes_ObjDefAttr_Table.ItemsSource = ModifiedListTypeObjDefAttrsSubsetColl;

            // bind newly added list types
            this.NewlyAddedListTypes_Table.ItemsSource = ViewModel.NewlyAddedListTypesColl;
            this.NewlyAddedListTypes_ZzClassAttr_Table.ItemsSource = NewlyAddedListTypeZzClassAttrsSubsetColl;
            this.NewlyAddedListTypes_ObjDefAttr_Table.ItemsSource = NewlyAddedListTypeObjDefAttrsSubsetColl;

            // bind missing list types
            this.MissingListTypes_Table.ItemsSource = ViewModel.MissingListTypesColl;
            this.MissingListTypes_ZzClassAttr_Table.ItemsSource = MissingListTypeZzClassAttrsSubsetColl;
            this.MissingListTypes_ObjDefAttr_Table.ItemsSource = MissingListTypeObjDefAttrsSubsetColl;

            // bind modified table list
            this.ModifiedTablesList_Table.ItemsSource = ViewModel.ModifiedTablesColl;
            this.ModifiedTableFields_Table.ItemsSource = ModifiedTableFieldsSubsetColl;

            // bind newly added table list
            this.NewlyAddedTablesList_Table.ItemsSource = ViewModel.NewlyAddedTablesColl;

            // bind missing table list
            this.MissingTablesList_Table.ItemsSource = ViewModel.MissingTablesColl;

            // bind precheck list
            this.PreChecksTable.ItemsSource = ViewModel.PreChecksColl;

            // bind complex topics list
            this.ComplexTopics_Table.ItemsSource = ViewModel.ComplexTopicsRecordsInfoColl;
            this.QuantumOfTextData_Table.ItemsSource = ViewModel.TextDataRecordsInfoColl;
            this.RecordsInPrimeTables_Table.ItemsSource = ViewModel.PrimeTablesRecordsInfoColl;
            this.UnsupportedObjectTypes_Table.ItemsSource = ViewModel.UnsupportedObjectsRecordsInfoColl;

            // bind high ascii chars table fields list
            this.HighAsciiCharsTableFields_Table.ItemsSource = ViewModel.HighAsciiTableFieldsColl;

            // bind workflow and bp sytem commands list
            this.WorkflowBPSystemCommands_Table.ItemsSource = ViewModel.WorkflowAndBPSystemCommandsColl;
        }

        private void CreateComponentsButton_Click(object sender, RoutedEventArgs e)
        {
            // Delegates entirely to the view model.
            ViewModel.CreateComponents();
        }

        private void GenerateDataButton_Click(object sender, RoutedEventArgs e)
        {
            // Delegates entirely to the view model.
            ViewModel.GenerateData();
        }

        private void ExportResultsAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveAsXML();
            // Shown only after SaveAsXML returns; if it throws, the exception leaves the handler
            // and no message appears.
            MessageBox.Show("Results are exported as XML.");
        }

        private void TestConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            SqlConnection sqlDbConnection = null;

            // Uses what is currently typed in the boxes, not the saved settings, so unsaved edits
            // can be tested.
            string sqlDbServer = this.Server_TextBox.Text;
            string sqlDbUsername = this.Username_TextBox.Text;
            string sqlDbPassword = this.UserPassword_TextBox.Password;
            string sqlDbDatabase = this.Database_TextBox.Text;

            // The view model combines server, user, password and database into one connection
            // string.
            string connectionString = ViewModel.BuildConnectionString(sqlDbServer, sqlDbUsername, sqlDbPassword, sqlDbDatabase);

            sqlDbConnection = new SqlConnection(connectionString);

            try
            {
                // Opening and then closing straight away only proves the server is reachable and
                // the credentials work; nothing is queried.
                sqlDbConnection.Open();
                sqlDbConnection.Close();
                sqlDbConnection = null;
                MessageBox.Show(String.Format("Connect to database {0} on server {1} is successful.", sqlDbDatabase, sqlDbServer));
            }
            catch (Exception ex)
            {
                // Any exception from building or opening the connection is reported with its
                // message.
                MessageBox.Show("Connection failed.\nError: " + ex.Message);
            }
        }

        private void SaveConnectionInfoButton_Click(object sender, RoutedEventArgs e)
        {
            SqlConnection sqlDbConnection = null;

            string sqlDbServer = this.Server_TextBox.Text;
            string sqlDbUsername = this.Username_TextBox.Text;
            string sqlDbPassword = this.UserPassword_TextBox.Password;
            string sqlDbDatabase = this.Database_TextBox.Text;

            string connectionString = ViewModel.BuildConnectionString(sqlDbServer, sqlDbUsername, sqlDbPassword, sqlDbDatabase);

            sqlDbConnection = new SqlConnection(connectionString);

            try
            {
                sqlDbConnection.Open();
                // Settings are written only when the connection actually reached the Open state,
                // so only values that connect are saved.
                if (sqlDbConnection.State == System.Data.ConnectionState.Open)
                {                    
                    // Writes all four typed values, including the password.
                    ViewModel.SettingsManager.WriteIntoXML(sqlDbServer, sqlDbUsername, sqlDbPassword, sqlDbDatabase);
                    MessageBox.Show("Saved to settings.xml Successfully.");
                }
                // If the write throws, the finally closes the connection and the error appears as
                // "Connection failed" even though the connection itself succeeded.
                sqlDbConnection.Close();
                // Clearing the reference after Close tells the finally block there is nothing left
                // to close; if an exception occurs earlier, the reference stays set and the
                // finally block closes it.
                sqlDbConnection = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Connection failed.\nError: " + ex.Message);
            }
            finally
            {
                if (sqlDbConnection != null)
                    sqlDbConnection.Close();
            }
        }

        private void ModifiedListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            // Parsed as (DataContext is MainWindowViewModel) == false, so the handler does nothing
            // unless the view model is the DataContext.
            if (this.DataContext is MainWindowViewModel == false)
            {
                return;
            }

            object selectedRecord = null;
            // Only the first added item is used; when the selection is cleared, AddedItems is
            // empty and selectedRecord stays null.
            if (e.AddedItems.Count > 0)
            {
                selectedRecord = e.AddedItems[0];
            }

            // as yields null for a row of any other type, which then empties the detail grids like
            // a cleared selection.
            this.SelectedModifiedListType = selectedRecord as ListType;

            // Clearing happens before the null check so that deselecting a row also empties all
            // three detail grids.
            this.ModifiedListTypeDetailsSubsetColl.Clear();
            this.ModifiedListTypeZzClassAttrsSubsetColl.Clear();
            this.ModifiedListTypeObjDefAttrsSubsetColl.Clear();

            if (this.SelectedModifiedListType == null)
            {
                return;
            }

            string typeName = this.SelectedModifiedListType.TypeName;
            // Details come from the view model's flat collection, filtered by type name ignoring
            // case (string.Compare with true), so a row named "Part" matches details whose
            // TypeName is "PART".
            foreach (ListTypeDetails listTypeDetails in ViewModel.ModifiedListTypeDetailsColl)
            {
                if (string.Compare(listTypeDetails.TypeName, typeName, true) == 0)
                {
                    this.ModifiedListTypeDetailsSubsetColl.Add(listTypeDetails);
                }
            }

            // Unlike the details, the attribute lists are read from the selected row object
            // itself.
            foreach (ZzClassAttr zzClassAttr in SelectedModifiedListType.ZzClassAttrsList)
            {
                this.ModifiedListTypeZzClassAttrsSubsetColl.Add(zzClassAttr);
            }

            foreach (ObjDefAttr objDefAttr in SelectedModifiedListType.ObjDefAttrsList)
            {
                this.ModifiedListTypeObjDefAttrsSubsetColl.Add(objDefAttr);
            }
        }

        private void NewlyAddedListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
            {
                return;
            }

            object selectedRecord = null;
            if (e.AddedItems.Count > 0)
            {
                selectedRecord = e.AddedItems[0];
            }

            // Rows here are read as BaseListType, which supplies only the two attribute lists;
            // there is no details lookup as for modified types.
            this.SelectedNewlyAddedListType = selectedRecord as BaseListType;

            // Cleared before the null check for the same reason as the modified list types:
            // deselecting empties both detail grids.
            this.NewlyAddedListTypeZzClassAttrsSubsetColl.Clear();
            this.NewlyAddedListTypeObjDefAttrsSubsetColl.Clear();

            if (this.SelectedNewlyAddedListType == null)
            {
                return;
            }

            foreach (ZzClassAttr zzClassAttr in SelectedNewlyAddedListType.ZzClassAttrsList)
            {
                this.NewlyAddedListTypeZzClassAttrsSubsetColl.Add(zzClassAttr);
            }

            foreach (ObjDefAttr objDefAttr in SelectedNewlyAddedListType.ObjDefAttrsList)
            {
                this.NewlyAddedListTypeObjDefAttrsSubsetColl.Add(objDefAttr);
            }
        }

        private void MissingListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
            {
                return;
            }

            object selectedRecord = null;
            if (e.AddedItems.Count > 0)
            {
                selectedRecord = e.AddedItems[0];
            }

            // Same pattern as newly added types: cast, clear both subsets, then copy the row's own
            // attribute lists.
            this.SelectedMissingListType = selectedRecord as BaseListType;

            this.MissingListTypeZzClassAttrsSubsetColl.Clear();
            this.MissingListTypeObjDefAttrsSubsetColl.Clear();

            if (this.SelectedMissingListType == null)
            {
                return;
            }

            foreach (ZzClassAttr zzClassAttr in SelectedMissingListType.ZzClassAttrsList)
            {
                this.MissingListTypeZzClassAttrsSubsetColl.Add(zzClassAttr);
            }

            foreach (ObjDefAttr objDefAttr in SelectedMissingListType.ObjDefAttrsList)
            {
                this.MissingListTypeObjDefAttrsSubsetColl.Add(objDefAttr);
            }
        }

        private void ModifiedTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
            {
                return;
            }

            object selectedRecord = null;
            if (e.AddedItems.Count > 0)
            {
                selectedRecord = e.AddedItems[0];
            }

            this.SelectedModifiedTableList = selectedRecord as TableList;

            // Cleared before the null check so a cleared selection leaves the fields grid empty.
            this.ModifiedTableFieldsSubsetColl.Clear();

            if (this.SelectedModifiedTableList == null)
            {
                return;
            }

            // Fields are matched by table name, so two tables whose names differ only in case
            // share the same field rows.
            string tableName = this.SelectedModifiedTableList.Name;
            // Each TableField's Table is compared with the selected TableList's Name ignoring
            // case, and every match is added in the order of the view model's collection.
            foreach (TableField tableField in ViewModel.ModifiedTablesDetailsColl)
            {
                if (string.Compare(tableField.Table, tableName, true) == 0)
                {
                    this.ModifiedTableFieldsSubsetColl.Add(tableField);
                }
            }
        }
    }
}
