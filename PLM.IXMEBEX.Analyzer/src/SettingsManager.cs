namespace PLM.IXMEBEX.Analyzer
{
    /// <summary>
    /// Saves the connection details of the analysed database as the custom database of the
    /// Utility's view model, in its settings file, where its Initialize reads them back and its
    /// DBConnMgr builds the connection string from them. The password is stored as plain text.
    /// </summary>
    public class SettingsManager
    {
        private PLM.IXMEBEX.Utility.MainWindowViewModel _utilityViewModel;

        public SettingsManager(PLM.IXMEBEX.Utility.MainWindowViewModel utilityViewModel)
        {
            _utilityViewModel = utilityViewModel;
        }

        /// <summary>
        /// Takes the details as the current ones and writes them to the settings file.
        /// </summary>
        public void WriteIntoXML(string server, string user, string password, string database)
        {
            PLM.IXMEBEX.Utility.SettingsManager settings = _utilityViewModel.SettingsManager;
            settings.CustomSourceDB_Server = server;
            settings.CustomSourceDB_User = user;
            settings.CustomSourceDB_Password = password;
            settings.CustomSourceDB_Database = database;
            settings.WriteIntoXML(_utilityViewModel.BaseDirectory + _utilityViewModel.SettingsFileName);
        }
    }
}
