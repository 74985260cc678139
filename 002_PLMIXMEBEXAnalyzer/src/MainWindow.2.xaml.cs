using Integration.Controls;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace PLM.IXMEBEX.Analyzer
{
    public partial class MainWindow
    {
        /// <summary>
        /// The tables show only the columns they are given: one read-only text column per
        /// property of the rows they hold.
        /// </summary>
        private void InitializeTablesColumns()
        {
            AddTextColumns(ComponentsTable, "Order", "Type", "Name", "Description", "IgnoreComponent", "Status", "CPath");

            AddTextColumns(ModifiedListTypes_Table, "TypeName", "ValuesCount", "StandardValuesCount", "ModifiedValues", "NewlyAddedValues", "MissingValues");
            AddTextColumns(ModifiedDetailsListTypes_Table, "TypeName", "ValueID", "Differs", "ShortDescription", "Comments");
            AddTextColumns(NewlyAddedListTypes_Table, "TypeName", "ValuesCount");
            AddTextColumns(MissingListTypes_Table, "TypeName", "ValuesCount");
            foreach (Table table in new Table[] { ModifiedListTypes_ZzClassAttr_Table, NewlyAddedListTypes_ZzClassAttr_Table, MissingListTypes_ZzClassAttr_Table })
            {
                AddTextColumns(table, "ClassID", "AttrName", "AttrType", "UdtpReference");
            }
            foreach (Table table in new Table[] { ModifiedListTypes_ObjDefAttr_Table, NewlyAddedListTypes_ObjDefAttr_Table, MissingListTypes_ObjDefAttr_Table })
            {
                AddTextColumns(table, "ObjTitle", "LinkTitle", "TableName", "AttrName", "AttrType", "LegacyAttr", "LabelName", "Description");
            }

            AddTextColumns(ModifiedTablesList_Table, "Name", "FieldsCount", "StandardFieldsCount", "ModifiedFields", "NewlyAddedFields", "MissingFields");
            AddTextColumns(ModifiedTableFields_Table, "Table", "Name", "Differs", "DataType", "CharMaxLength", "AttrType", "UdtpReference", "Comments");
            AddTextColumns(NewlyAddedTablesList_Table, "Name", "FieldsCount");
            AddTextColumns(MissingTablesList_Table, "Name", "FieldsCount");

            AddTextColumns(PreChecksTable, "Order", "Name", "Details", "StoredProcedure", "Status", "Message");

            foreach (Table table in new Table[] { ComplexTopics_Table, QuantumOfTextData_Table, RecordsInPrimeTables_Table, UnsupportedObjectTypes_Table })
            {
                AddTextColumns(table, "Topic", "TableName", "RecordsCount", "Comments");
            }
            AddTextColumns(HighAsciiCharsTableFields_Table, "TableName", "FieldName", "DataType", "RecordsCount");
            AddTextColumns(WorkflowTemplateSystemCommands_Table, "RouteID", "StepID", "SystemCmdText", "NewSystemCmdText");
        }

        private static void AddTextColumns(Table table, params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                Column column = new TextColumn();
                column.InitialWidth = 120;
                // "RecordsCount" is headed "Records Count".
                column.Header = Regex.Replace(propertyName, "(?<=[a-z])(?=[A-Z])", " ");
                column.UniqueID = propertyName;
                Binding binding = new Binding(propertyName);
                binding.Mode = BindingMode.OneWay;
                column.Binding = binding;
                table.Columns.Add(column);
            }
        }
    }
}
