/*
 * Holds the state of the WPF main window as plain fields: a usage mode string, the view model, and
 * one reference per kind of selected item, each named after the tab it belongs to and the kind of
 * item it holds. Fields named Standard and Custom form two parallel sets of the same item kinds.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.Win32;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Interaction logic for MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Has no initializer, so it is null until something assigns it.
        /// </summary>
        public string UsageMode;

        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification.
        /// </summary>
        public MainWindowViewModel ViewModel;

        #region UI <-> object links

        /// <summary>
        /// Source and target selections for the standard tab share one row of lists and tables, so
        /// a list and a table can both be selected at once.
        /// </summary>
        public SourceList StandardTab_SelectedSourceList;
        public SourceTable StandardTab_SelectedSourceTable;

        public LogicalObjectDef StandardTab_SelectedLogicalObjectDef;
        public LogicalObjectDef CustomTab_SelectedLogicalObjectDef;
        public TCTablesInfo TCTablesTab_SelectedTable;

        public TargetList StandardTab_SelectedTargetList;
        public TargetTable StandardTab_SelectedTargetTable;

        /// <summary>
        /// The explicit null initializers here and below change nothing at runtime, because
        /// reference-type fields already start as null; fields with and without them behave the
        /// same.
        /// </summary>
        public SourceList StandardListTypesMappingTab_SelectedSourceListType = null;
        public TargetList StandardListTypesMappingTab_SelectedTargetListType = null;
        /// <summary>
        /// Together with the two fields above, this holds a source list type, a target list type
        /// and the mapping that links them.
        /// </summary>
        public ListMapping StandardListTypesMappingTab_SelectedListTypesMapping = null;

        /// <summary>
        /// Holds a list mapping, one value mapping within it and the target value chosen for it.
        /// </summary>
        public ListMapping StandardListValuesMappingTab_SelectedListMapping = null;
        public ListValueMapping StandardListValuesMappingTab_SelectedListValueMapping = null;
        public TargetListValue StandardListValuesMappingTab_SelectedTargetListValue = null;

        public ProvTableMapping StandardTablesMapping_SelectedProvTableMapping = null;
        public SourceTable StandardTablesMapping_SelectedSourceTable = null;

        /// <summary>
        /// Holds a table mapping, one field mapping within it and the source field chosen for it.
        /// </summary>
        public ProvTableMapping StandardFieldsMappingTab_SelectedProvTableMapping = null;
        public ProvFieldMapping StandardFieldsMappingTab_SelectedProvFieldMapping = null;
        public SourceField StandardFieldsMappingTab_SelectedSourceField = null;

        public IxmebexLnTable MigProfileTab_Selected_IxmebexLnTable = null;

        /// <summary>
        /// These selections for the custom tab are private, so only this class can read or change
        /// them, unlike the public fields around them.
        /// </summary>
        private SourceList CustomTab_SelectedAvailableSourceList;
        private TargetList CustomTab_SelectedAvailableTargetList;
        private SourceList CustomTab_SelectedNewlyAddedSourceList;
        private SourceList CustomTab_SelectedMissingSourceList;
        private TargetList CustomTab_SelectedNewlyAddedTargetList;
        private TargetList CustomTab_SelectedMissingTargetList;
        private SourceTable CustomTab_SelectedAvailableSourceTable;
        private TargetTable CustomTab_SelectedAvailableTargetTable;
        private SourceTable CustomTab_SelectedNewlyAddedSourceTable;
        private TargetTable CustomTab_SelectedNewlyAddedTargetTable;
        private SourceTable CustomTab_SelectedMissingSourceTable;
        private TargetTable CustomTab_SelectedMissingTargetTable;

        public TargetList CustomTab_SelectedTargetList;
        public TargetTable CustomTab_SelectedTargetTable;

        /// <summary>
        /// These mirror the standard mapping fields above, one for one, for the custom tab.
        /// </summary>
        public SourceList CustomListTypesMappingTab_SelectedSourceListType = null;
        public TargetList CustomListTypesMappingTab_SelectedTargetListType = null;
        public ListMapping CustomListTypesMappingTab_SelectedListTypesMapping = null;

        public ListMapping CustomListValuesMappingTab_SelectedListMapping = null;
        public ListValueMapping CustomListValuesMappingTab_SelectedListValueMapping = null;
        public TargetListValue CustomListValuesMappingTab_SelectedTargetListValue = null;

        public ProvTableMapping CustomTablesMapping_SelectedProvTableMapping = null;
        public SourceTable CustomTablesMapping_SelectedSourceTable = null;

        public ProvTableMapping CustomFieldsMappingTab_SelectedProvTableMapping = null;
        public ProvFieldMapping CustomFieldsMappingTab_SelectedProvFieldMapping = null;
        public SourceField CustomFieldsMappingTab_SelectedSourceField = null;

        /// <summary>
        /// Selections not tied to a tab name: masks, security rules, sync rules, tasks and mapping
        /// rules.
        /// </summary>
        public Mask SelectedMask;
        public MigSecurityRule SelectedSecRule;
        public TaskToDo SelectedTaskToDo;
        public MigSyncRules SelectedMigSyncRule;
        public MigSecurityRuleCondition SelectedSecurityRuleCondition;
        public MigMaskSegment SelectedMaskSegment;
        public MigMaskCondition SelectedMaskCondition = null;
        public MigMaskNextKey SelectedMaskNextKey = null;
        public MigMask SelectedMigMask = null;
        public MappingRule SelectedMappingRule;

        public TextFieldQuery SelectedTextFieldQuery;

        /// <summary>
        /// Has an explicit null initializer, like the mapping fields, though the other selections
        /// also start as null.
        /// </summary>
        public MigSetting SettingsTab_SelectedMigSetting = null;
        #endregion


    }
}
