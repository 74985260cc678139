/*
 * Compares custom target-table definitions with standard ones and loads the list-mapping,
 * table-mapping and configuration XML files into the observable collections this view model
 * shares. It also copies standard list and table mappings into the custom side, saves XML, and
 * exports source list values from the database. The Initialize list and table mapping methods
 * depend on the source and target collections of the same side already being filled. If those are
 * empty, they leave their output empty. The two Update methods then read the standard and custom
 * mapping collections those loads produced, change only the custom side, and save it. Every XML
 * loader clears its collection first and returns with it empty when the file does not exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindowViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Sorts custom tables by a case-insensitive name match into three groups: tables present
        /// on both sides, tables only in the custom set, and standard tables with no custom
        /// counterpart. For each common table it sets RecordStatus on the table and its fields and
        /// stores the column counts on the custom table. Standard field objects are changed in
        /// place, so statuses also show up in StandardTargetTablesColl.
        /// </summary>
        private void PrepareCustomTargetTablesDifferencesDetails()
        {
            // All three output collections are cleared before the empty-input check, so an early
            // return leaves them empty rather than holding results from an earlier run.
            AvailableCustomTargetTablesColl.Clear();
            NewlyAddedCustomTargetTablesColl.Clear();
            MissingStandardTargetTablesColl.Clear();
            // If either side has no tables, nothing is compared and no table or field status or
            // count is touched.
            if (CustomTargetTablesColl.Count == 0 || StandardTargetTablesColl.Count == 0)
            {
                return;
            }
            bool tableFound = false;
            List<TargetTable> commonTables = new List<TargetTable>();
            List<TargetTable> uniqueCustomTables = new List<TargetTable>();
            List<TargetTable> missingStandardTables = new List<TargetTable>();
            // First pass: each custom table is looked up by name in the standard set with a linear
            // scan. The cost is custom count times standard count comparisons.
            foreach (TargetTable customTable in CustomTargetTablesColl)
            {
                tableFound = false;
                // Elements are read as object and cast, so every entry of StandardTargetTablesColl
                // must be a TargetTable or the cast throws InvalidCastException.
                foreach (object standardTableObj in StandardTargetTablesColl)
                {
                    if (string.Compare(((TargetTable)standardTableObj).Name, customTable.Name, ignoreCase: true) == 0)
                    {
                        tableFound = true;
                        break;
                    }
                }
                if (tableFound)
                {
                    commonTables.Add(customTable);
                }
                else
                {
                    uniqueCustomTables.Add(customTable);
                }
            }
            // Second pass, in the other direction: it collects standard tables whose name appears
            // in no custom table. The code never marks these tables; they are only listed.
            foreach (TargetTable standardTable in StandardTargetTablesColl)
            {
                tableFound = false;
                foreach (object customTableObj in CustomTargetTablesColl)
                {
                    if (string.Compare(((TargetTable)customTableObj).Name, standardTable.Name, ignoreCase: true) == 0)
                    {
                        tableFound = true;
                        break;
                    }
                }
                if (!tableFound)
                {
                    missingStandardTables.Add(standardTable);
                }
            }
            // Third pass: only tables found on both sides get a column analysis. The matching
            // standard table is found again with the same case-insensitive name test.
            foreach (TargetTable customTable in commonTables)
            {
                TargetTable matchingStandardTable = null;
                foreach (TargetTable standardTable in StandardTargetTablesColl)
                {
                    if (string.Compare(standardTable.Name, customTable.Name, ignoreCase: true) == 0)
                    {
                        matchingStandardTable = standardTable;
                        break;
                    }
                }
                if (matchingStandardTable == null)
                {
                    continue;
                }
                // These counters are local to one table and are written to the custom table once
                // its analysis ends.
                int matchingColumns = 0;
                int mismatchedColumns = 0;
                int duplicateColumns = 0;
                int newlyAddedColumns = 0;
                int deletedColumns = 0;
                // A difference in field count alone marks the table Conflict, even when every
                // field that exists does match.
                if (customTable.Fields.Count != matchingStandardTable.Fields.Count)
                {
                    customTable.RecordStatus = RecordStatus.Conflict;
                }
                // Analyse the differences between the columns of both tables.
                foreach (TargetField customField in customTable.Fields)
                {
                    // Flags are reset for each custom field, because the outcome depends only on
                    // the first standard field that passes either test below.
                    bool foundMatchingField = false;
                    bool foundMismatchedField = false;
                    foreach (TargetField standardField in matchingStandardTable.Fields)
                    {
                        // A full match needs the same name (ignoring case), the same Domain
                        // (compared with ==) and exactly the same Description (case-sensitive).
                        // For example, "Qty" with Domain X and "Quantity" matches "QTY" with
                        // Domain X and "Quantity".
                        if (string.Compare(standardField.Name, customField.Name, ignoreCase: true) == 0 && standardField.Domain == customField.Domain && string.Compare(standardField.Description, customField.Description, ignoreCase: false) == 0)
                        {
                            foundMatchingField = true;
                            matchingColumns++;
                            break;
                        }
                        // This is reached only when the full-match test failed, so it means same
                        // name and description but a different Domain. For example,
                        // "Qty"/X/"Quantity" against "QTY"/Y/"Quantity" is a mismatch. A field
                        // with the same name but a different description passes neither test and
                        // ends up counted as newly added.
                        if (string.Compare(standardField.Name, customField.Name, ignoreCase: true) == 0 && string.Compare(standardField.Description, customField.Description, ignoreCase: false) == 0)
                        {
                            foundMismatchedField = true;
                            mismatchedColumns++;
                            break;
                        }
                    }
                    // Fully matched fields are left alone and keep whatever RecordStatus they
                    // already had. Any other outcome puts the whole table in Conflict.
                    if (!foundMatchingField)
                    {
                        customTable.RecordStatus = RecordStatus.Conflict;
                        if (foundMismatchedField)
                        {
                            customField.RecordStatus = RecordStatus.Conflict;
                            // The continue stops a Domain-conflicting field from also being
                            // counted as newly added.
                            continue;
                        }
                        // This is a custom field with no standard field of the same name and
                        // description.
                        customField.RecordStatus = RecordStatus.AddedRecord;
                        newlyAddedColumns++;
                    }
                }
                // Reverse pass over the standard fields with the same two tests. It only sets
                // statuses on standard fields and counts deletions, so each Domain conflict is
                // counted once, from the custom side. It does not change the custom table's
                // status.
                foreach (TargetField standardField in matchingStandardTable.Fields)
                {
                    bool foundMatchingField = false;
                    bool foundMismatchedField = false;
                    foreach (TargetField customField in customTable.Fields)
                    {
                        if (string.Compare(customField.Name, standardField.Name, ignoreCase: true) == 0 && customField.Domain == standardField.Domain && string.Compare(customField.Description, standardField.Description, ignoreCase: false) == 0)
                        {
                            foundMatchingField = true;
                            break;
                        }
                        if (string.Compare(customField.Name, standardField.Name, ignoreCase: true) == 0 && string.Compare(customField.Description, standardField.Description, ignoreCase: false) == 0)
                        {
                            foundMismatchedField = true;
                            break;
                        }
                    }
                    if (!foundMatchingField)
                    {
                        if (foundMismatchedField)
                        {
                            standardField.RecordStatus = RecordStatus.Conflict;
                            continue;
                        }
                        // The standard field has no custom field with the same name and
                        // description. The status is set on the shared standard field object, not
                        // on any custom object.
                        standardField.RecordStatus = RecordStatus.DeletedRecord;
                        deletedColumns++;
                    }
                }
                // Analyse the duplicates for the custom table.
                List<string> columnNames = new List<string>();
                // columnNames collects each distinct upper-cased name once. duplicateColumnNames
                // collects each name that occurs more than once, also only once.
                List<string> duplicateColumnNames = new List<string>();
                foreach (TargetField column in customTable.Fields)
                {
                    // Names are upper-cased so that names differing only in case count as
                    // duplicates. A field with a null Name would throw here.
                    string columnName = column.Name.ToUpper();
                    if (!columnNames.Contains(columnName))
                    {
                        columnNames.Add(columnName);
                    }
                    else if (!duplicateColumnNames.Contains(columnName))
                    {
                        duplicateColumnNames.Add(columnName);
                    }
                }
                // The duplicate count is the number of extra occurrences. For example, fields "A",
                // "a", "B", "A" give columnNames {A, B}, so duplicates = 4 - 2 = 2, and
                // duplicateColumnNames = {A}.
                if (columnNames.Count != customTable.Fields.Count)
                {
                    duplicateColumns = customTable.Fields.Count - columnNames.Count;
                    customTable.RecordStatus = RecordStatus.Conflict;
                    foreach (TargetField column in customTable.Fields)
                    {
                        string columnName = column.Name.ToUpper();
                        // Every occurrence of a duplicated name is marked, including the first
                        // one. Fields already set to AddedRecord or Conflict by the comparison
                        // keep that status, because only NoChange is replaced.
                        if (duplicateColumnNames.Contains(columnName) && column.RecordStatus == RecordStatus.NoChange)
                        {
                            column.RecordStatus = RecordStatus.Conflict;
                        }
                    }
                }
                // Matching and Mismatch count custom fields, NewlyAdded counts custom fields with
                // no standard match, and Missing counts standard fields with no custom match.
                customTable.Matching = matchingColumns;
                customTable.Mismatch = mismatchedColumns;
                customTable.Duplicates = duplicateColumns;
                customTable.NewlyAdded = newlyAddedColumns;
                customTable.Missing = deletedColumns;
            }
            // The output collections are filled only after all analysis is done, keeping the order
            // of the input collections.
            foreach (TargetTable table in commonTables)
            {
                AvailableCustomTargetTablesColl.Add(table);
            }
            foreach (TargetTable table in uniqueCustomTables)
            {
                NewlyAddedCustomTargetTablesColl.Add(table);
            }
            foreach (TargetTable table in missingStandardTables)
            {
                MissingStandardTargetTablesColl.Add(table);
            }
        }

        /// <summary>
        /// Rebuilds a list-mapping collection (standard or custom) from its list-mapping XML file and
        /// links each entry to its source list and target list of the same side.
        /// </summary>
        private void InitializeListMappingColl(ObservableCollection<object> listMappingColl, ObservableCollection<object> sourceListColl, ObservableCollection<object> targetListColl, string filePath)
        {
            // The target collection is cleared first, so any early return below leaves it empty.
            listMappingColl.Clear();
            // Without both source and target lists no mapping could be resolved, so the
            // collection stays empty.
            if (sourceListColl.Count == 0 || targetListColl.Count == 0)
            {
                return;
            }
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = XDocument.Load(filePath);
            XElement rootElement = xmlDoc.Root;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // Each child of the root is one mapping. TypeName and Domain attributes are required,
            // because .Value on a missing attribute throws NullReferenceException. VBScriptName
            // and VBScriptFunctionName are optional and default to an empty string.
            foreach (XElement mappingElement in rootElement.Elements())
            {
                string typeName = null;
                string domain = null;
                string vbScriptName = null;
                string vbScriptFunctionName = null;
                XAttribute vbScriptNameAttribute = null;
                XAttribute vbScriptFunctionNameAttribute = null;
                vbScriptNameAttribute = mappingElement.Attribute("VBScriptName");
                vbScriptFunctionNameAttribute = mappingElement.Attribute("VBScriptFunctionName");
                typeName = mappingElement.Attribute("TypeName").Value;
                domain = mappingElement.Attribute("Domain").Value;
                vbScriptName = ((vbScriptNameAttribute != null) ? vbScriptNameAttribute.Value : "");
                vbScriptFunctionName = ((vbScriptFunctionNameAttribute != null) ? vbScriptFunctionNameAttribute.Value : "");
                ListMapping listMapping = new ListMapping
                {
                    TypeName = typeName,
                    Domain = domain,
                    VBScriptName = vbScriptName,
                    VBScriptFunctionName = vbScriptFunctionName
                };
                // The first source list whose TypeName matches, ignoring case, is linked. Every
                // element of sourceListColl must be a SourceList for the cast.
                foreach (SourceList sourceList in sourceListColl)
                {
                    if (string.Compare(sourceList.TypeName, typeName, ignoreCase: true) == 0)
                    {
                        listMapping.SourceList = sourceList;
                        break;
                    }
                }
                // The target list is resolved by Domain. It may stay null, and the mapping is
                // still kept, just without constant descriptions.
                foreach (TargetList targetList in targetListColl)
                {
                    if (string.Compare(targetList.Domain, domain, ignoreCase: true) == 0)
                    {
                        listMapping.TargetList = targetList;
                        break;
                    }
                }
                // A mapping whose TypeName matches no source list is dropped entirely, even
                // though it appears in the XML.
                if (listMapping.SourceList == null)
                {
                    continue;
                }
                // Value mappings are seeded from the source list, one per source value. Every
                // source value therefore appears even if the XML has no entry for it; the XML only
                // fills in constants.
                foreach (SourceListValue sourceListValue in listMapping.SourceList.Values)
                {
                    ListValueMapping listValueMapping = new ListValueMapping();
                    listValueMapping.ValueID = sourceListValue.ValueID;
                    listValueMapping.ValueDescription = sourceListValue.ShortDescription;
                    listMapping.ValueMappingsList.Add(listValueMapping);
                }
                // Each child element carries a required ValueID and Constant, both parsed with
                // Convert.ToInt32. A non-numeric value throws FormatException and stops the whole
                // load.
                foreach (XElement valueElement in mappingElement.Elements())
                {
                    string valueIdText = null;
                    int valueId = -1;
                    int constantId = -1;
                    valueIdText = valueElement.Attribute("ValueID").Value;
                    string constantText = valueElement.Attribute("Constant").Value;
                    valueId = Convert.ToInt32(valueIdText);
                    constantId = Convert.ToInt32(constantText);
                    ListValueMapping matchingValueMapping = null;
                    // ConstantID is set on the first value mapping with the same ValueID. XML
                    // values whose ValueID is not in the source list are silently ignored.
                    foreach (ListValueMapping valueMapping in listMapping.ValueMappingsList)
                    {
                        if (valueMapping.ValueID == valueId)
                        {
                            matchingValueMapping = valueMapping;
                            matchingValueMapping.ConstantID = constantId;
                            break;
                        }
                    }
                    // Without a target list the ConstantID is still recorded, but
                    // ConstantDescription is not filled.
                    if (matchingValueMapping == null || listMapping.TargetList == null)
                    {
                        continue;
                    }
                    // The description comes from the first target value with the same ConstantID.
                    // If none matches, ConstantDescription stays unset.
                    foreach (TargetListValue targetListValue in listMapping.TargetList.Values)
                    {
                        if (targetListValue.ConstantID == constantId)
                        {
                            matchingValueMapping.ConstantDescription = targetListValue.Description;
                            break;
                        }
                    }
                }
                // The mapping is added even when its TargetList is null.
                listMappingColl.Add(listMapping);
            }
        }

        /// <summary>
        /// For every standard list mapping with no equivalent in CustomListMappingColl, builds a
        /// custom mapping against the custom source and target lists and copies constants from the
        /// standard mapping by ValueID. Existing custom mappings are never changed. The custom side
        /// is saved at the end even when nothing was added.
        /// </summary>
        public void UpdateCustomListMappingColl()
        {
            foreach (ListMapping standardMapping in StandardListMappingColl)
            {
                string typeName = standardMapping.TypeName;
                string domain = standardMapping.Domain;
                bool mappingFound = false;
                foreach (ListMapping customMapping in CustomListMappingColl)
                {
                    // All four keys must match, ignoring case. A custom mapping with the same
                    // TypeName and Domain but a different VBScriptName counts as absent, so a
                    // second mapping for that TypeName gets added. string.Compare treats null as
                    // equal only to null, so null and "" differ here.
                    if (string.Compare(customMapping.TypeName, standardMapping.TypeName, ignoreCase: true) == 0 && string.Compare(customMapping.Domain, standardMapping.Domain, ignoreCase: true) == 0 && string.Compare(customMapping.VBScriptName, standardMapping.VBScriptName, ignoreCase: true) == 0 && string.Compare(customMapping.VBScriptFunctionName, standardMapping.VBScriptFunctionName, ignoreCase: true) == 0)
                    {
                        mappingFound = true;
                        break;
                    }
                }
                if (mappingFound)
                {
                    continue;
                }
                ListMapping listMapping = new ListMapping
                {
                    TypeName = standardMapping.TypeName,
                    Domain = standardMapping.Domain,
                    VBScriptName = standardMapping.VBScriptName,
                    VBScriptFunctionName = standardMapping.VBScriptFunctionName
                };
                // Links are resolved only against the custom source and target lists, never the
                // standard ones.
                foreach (SourceList sourceList in CustomSourceListColl)
                {
                    if (string.Compare(sourceList.TypeName, typeName, ignoreCase: true) == 0)
                    {
                        listMapping.SourceList = sourceList;
                        break;
                    }
                }
                foreach (TargetList targetList in CustomTargetListColl)
                {
                    if (string.Compare(targetList.Domain, domain, ignoreCase: true) == 0)
                    {
                        listMapping.TargetList = targetList;
                        break;
                    }
                }
                // If the custom source lists lack this TypeName, nothing is added for this
                // standard mapping.
                if (listMapping.SourceList == null)
                {
                    continue;
                }
                foreach (SourceListValue sourceListValue in listMapping.SourceList.Values)
                {
                    ListValueMapping listValueMapping = new ListValueMapping();
                    listValueMapping.ValueID = sourceListValue.ValueID;
                    listValueMapping.ValueDescription = sourceListValue.ShortDescription;
                    // The ConstantID is copied from the standard value mapping with the same
                    // ValueID. A custom source value with no standard counterpart keeps the
                    // ConstantID that ListValueMapping starts with.
                    foreach (ListValueMapping referenceMapping in standardMapping.ValueMappingsList)
                    {
                        if (referenceMapping.ValueID == listValueMapping.ValueID)
                        {
                            listValueMapping.ConstantID = referenceMapping.ConstantID;
                            break;
                        }
                    }
                    // The description is looked up in the custom target list, so a constant that
                    // list lacks leaves ConstantDescription unset.
                    if (listMapping.TargetList != null)
                    {
                        foreach (TargetListValue targetListValue in listMapping.TargetList.Values)
                        {
                            if (targetListValue.ConstantID == listValueMapping.ConstantID)
                            {
                                listValueMapping.ConstantDescription = targetListValue.Description;
                                break;
                            }
                        }
                    }
                    listMapping.ValueMappingsList.Add(listValueMapping);
                }
                CustomListMappingColl.Add(listMapping);
            }
            SaveListMapping(DmDatabaseType.Custom);
        }

        /// <summary>
        /// Builds one table mapping per target table (standard or custom), with one field mapping
        /// per field. It then overlays source-table and field assignments from the tables-mapping
        /// XML of the same side and resolves them to source objects.
        /// </summary>
        private void InitializeTablesMappingColl(ObservableCollection<object> tablesMappingColl, ObservableCollection<object> sourceTablesColl, ObservableCollection<object> targetTablesColl, string filePath)
        {
            // Clearing comes first, so a missing file or empty input leaves the collection empty.
            tablesMappingColl.Clear();
            if (sourceTablesColl.Count == 0 || targetTablesColl.Count == 0)
            {
                return;
            }
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // One mapping per target table is created before the XML is read. Target tables
            // missing from the XML are therefore still listed, with no source assignment.
            foreach (TargetTable targetTable in targetTablesColl)
            {
                ProvTableMapping provTableMapping = new ProvTableMapping();
                provTableMapping.TargetTable = targetTable;
                provTableMapping.TargetTableName = targetTable.Name;
                provTableMapping.TargetTableDescription = targetTable.Description;
                foreach (TargetField targetField in targetTable.Fields)
                {
                    provTableMapping.FieldsMapping.Add(new ProvFieldMapping
                    {
                        TargetField = targetField,
                        TargetTableName = targetTable.Name,
                        TargetFieldName = targetField.Name,
                        TargetFieldDescription = targetField.Description
                    });
                }
                tablesMappingColl.Add(provTableMapping);
            }
            // Each root child describes one target table. All six attributes are required, because
            // .Value on a missing one throws. The names must match exactly as written, including
            // SoureBaseTable.
            foreach (XElement tableElement in rootElement.Elements())
            {
                string targetTableName = null;
                string sourceTableName = null;
                string migrated = null;
                string completed = null;
                string complexity = null;
                string comments = null;
                targetTableName = tableElement.Attribute("TargetTable").Value;
                sourceTableName = tableElement.Attribute("SoureBaseTable").Value;
                migrated = tableElement.Attribute("Migrated").Value;
                completed = tableElement.Attribute("Completed").Value;
                complexity = tableElement.Attribute("Complexity").Value;
                comments = tableElement.Attribute("Comments").Value;
                ProvTableMapping matchingTableMapping = null;
                // The XML entry is applied to the first mapping with the same target name,
                // ignoring case. Entries for unknown target tables are ignored. If two entries
                // share a target, the later one overwrites the earlier.
                foreach (ProvTableMapping tableMapping in tablesMappingColl)
                {
                    if (string.Compare(tableMapping.TargetTableName, targetTableName, ignoreCase: true) == 0)
                    {
                        matchingTableMapping = tableMapping;
                        matchingTableMapping.SourceBaseTableName = sourceTableName;
                        matchingTableMapping.Migrated = migrated;
                        matchingTableMapping.Completed = completed;
                        matchingTableMapping.Complexity = complexity;
                        matchingTableMapping.Comments = comments;
                        break;
                    }
                }
                if (matchingTableMapping != null)
                {
                    foreach (SourceTable sourceTable in sourceTablesColl)
                    {
                        // If no source table has this name, SourceBaseTableName is still
                        // recorded but SourceBaseTable stays null.
                        if (string.Compare(sourceTable.Name, sourceTableName, ignoreCase: true) == 0)
                        {
                            matchingTableMapping.SourceBaseTable = sourceTable;
                            break;
                        }
                    }
                    // Each field child needs TargetFieldName and SourceBaseFieldName. The field
                    // mapping also takes the table-level source table name, so all fields of a
                    // table share one source table.
                    foreach (XElement fieldElement in tableElement.Elements())
                    {
                        string targetFieldName = null;
                        string sourceBaseFieldName = null;
                        targetFieldName = fieldElement.Attribute("TargetFieldName").Value;
                        sourceBaseFieldName = fieldElement.Attribute("SourceBaseFieldName").Value;
                        // Field entries whose target name matches no field mapping are ignored.
                        foreach (ProvFieldMapping fieldMapping in matchingTableMapping.FieldsMapping)
                        {
                            if (string.Compare(fieldMapping.TargetFieldName, targetFieldName, ignoreCase: true) == 0)
                            {
                                fieldMapping.SourceBaseTableName = sourceTableName;
                                fieldMapping.SourceBaseFieldName = sourceBaseFieldName;
                                break;
                            }
                        }
                    }
                }
            }
            // Field objects are resolved only after every XML entry has been applied. Mappings
            // without a resolved source table keep their field names but get no SourceBaseField.
            foreach (ProvTableMapping tableMapping in tablesMappingColl)
            {
                if (tableMapping.SourceBaseTable == null)
                {
                    continue;
                }
                foreach (ProvFieldMapping fieldMapping in tableMapping.FieldsMapping)
                {
                    string baseFieldName = fieldMapping.SourceBaseFieldName;
                    foreach (SourceField sourceField in tableMapping.SourceBaseTable.Fields)
                    {
                        // A null or unmatched SourceBaseFieldName never equals a real field name,
                        // so those field mappings keep a null SourceBaseField.
                        if (string.Compare(sourceField.Name, baseFieldName, ignoreCase: true) == 0)
                        {
                            fieldMapping.SourceBaseField = sourceField;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills gaps in custom table mappings from the standard mapping with the same target table
        /// name. Only standard mappings whose source table was resolved are used. Custom field
        /// mappings that already name a source field are never changed. The custom side is saved at
        /// the end.
        /// </summary>
        public void UpdateCustomTablesMappingColl()
        {
            foreach (ProvTableMapping customTableMapping in CustomTablesMappingColl)
            {
                ProvTableMapping standardTableMapping = null;
                foreach (ProvTableMapping candidate in StandardTablesMappingColl)
                {
                    if (string.Compare(candidate.TargetTableName, customTableMapping.TargetTableName, ignoreCase: true) == 0)
                    {
                        standardTableMapping = candidate;
                        break;
                    }
                }
                // This skips custom tables with no standard counterpart, or whose standard
                // counterpart has no resolved source table.
                if (standardTableMapping == null || standardTableMapping.SourceBaseTable == null)
                {
                    continue;
                }
                // If the custom mapping already has a source table, it is used only when its name
                // matches the standard one, ignoring case. Otherwise the whole table is left as it
                // is.
                if (customTableMapping.SourceBaseTable != null)
                {
                    if (string.Compare(customTableMapping.SourceBaseTableName, standardTableMapping.SourceBaseTableName, ignoreCase: true) != 0)
                    {
                        continue;
                    }
                }
                else
                {
                    // With no custom source table yet, the one named by the standard mapping is
                    // looked up among the custom source tables. The name is copied only when such
                    // a table exists.
                    foreach (SourceTable sourceTable in CustomSourceTablesColl)
                    {
                        if (string.Compare(sourceTable.Name, standardTableMapping.SourceBaseTableName, ignoreCase: true) == 0)
                        {
                            customTableMapping.SourceBaseTable = sourceTable;
                            customTableMapping.SourceBaseTableName = standardTableMapping.SourceBaseTableName;
                            break;
                        }
                    }
                }
                if (customTableMapping.SourceBaseTable == null)
                {
                    continue;
                }
                foreach (ProvFieldMapping customFieldMapping in customTableMapping.FieldsMapping)
                {
                    // Only field mappings with a blank source field name are filled.
                    if (!string.IsNullOrWhiteSpace(customFieldMapping.SourceBaseFieldName))
                    {
                        continue;
                    }
                    string standardSourceFieldName = null;
                    // This finds the standard field mapping for the same target field. A blank
                    // standard assignment stops the search, leaving nothing to copy.
                    foreach (ProvFieldMapping standardFieldMapping in standardTableMapping.FieldsMapping)
                    {
                        if (!(string.Compare(standardFieldMapping.TargetFieldName, customFieldMapping.TargetFieldName, ignoreCase: true) == 0))
                        {
                            continue;
                        }
                        if (string.IsNullOrWhiteSpace(standardFieldMapping.SourceBaseFieldName))
                        {
                            break;
                        }
                        standardSourceFieldName = standardFieldMapping.SourceBaseFieldName;
                        break;
                    }
                    if (!string.IsNullOrWhiteSpace(standardSourceFieldName) && string.Compare(customFieldMapping.SourceBaseFieldName, standardSourceFieldName, ignoreCase: true) != 0)
                    {
                        // The assignment is made only if the custom source table has a field with
                        // the standard name, ignoring case. Otherwise the custom field stays
                        // blank.
                        foreach (SourceField sourceField in customTableMapping.SourceBaseTable.Fields)
                        {
                            if (string.Compare(sourceField.Name, standardSourceFieldName, ignoreCase: true) == 0)
                            {
                                customFieldMapping.SourceBaseField = sourceField;
                                customFieldMapping.SourceBaseFieldName = standardSourceFieldName;
                                break;
                            }
                        }
                    }
                }
            }
            SaveTablesMapping(DmDatabaseType.Custom);
        }

        private void InitializeTcTablesInfoListColl()
        {
            TcTablesInfoListColl.Clear();
            // The path is a plain concatenation, so XmlDataDirectory must end with a path
            // separator.
            string filePath = XmlDataDirectory + TcTableInfoFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // Each root child needs TypeName and Table attributes. A missing one throws
            // NullReferenceException from .Value.
            foreach (XElement infoElement in rootElement.Elements())
            {
                TCTablesInfo tcTablesInfo = null;
                string typeName = null;
                string table = null;
                typeName = infoElement.Attribute("TypeName").Value;
                table = infoElement.Attribute("Table").Value;
                tcTablesInfo = new TCTablesInfo
                {
                    TypeName = typeName,
                    Table = table
                };
                TcTablesInfoListColl.Add(tcTablesInfo);
            }
        }

        /// <summary>
        /// Loads tab names and descriptions from the same file and element layout that
        /// SaveTabsInfoAsXML writes.
        /// </summary>
        private void InitializeTabsInfoListColl()
        {
            TabsInfoListColl.Clear();
            string filePath = XmlDataDirectory + TabsInfoFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // Name and Description are required on every element.
            foreach (XElement tabElement in rootElement.Elements())
            {
                TabInfo tabInfo = null;
                string name = null;
                string description = null;
                name = tabElement.Attribute("Name").Value;
                description = tabElement.Attribute("Description").Value;
                tabInfo = new TabInfo
                {
                    Name = name,
                    Description = description
                };
                TabsInfoListColl.Add(tabInfo);
            }
        }

        /// <summary>
        /// Loads the component list from XML. Entries are added in file order; the Order attribute
        /// is stored but not used for sorting here.
        /// </summary>
        private void InitializeComponentsColl()
        {
            ComponentsColl.Clear();
            string filePath = XmlDataDirectory + ComponentsFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // All eight attributes are required. Order must be an integer. IgnoreComponent goes
            // through Convert.ToBoolean, so it must read "True" or "False" in any case, and a
            // value like "1" throws FormatException.
            foreach (XElement componentElement in rootElement.Elements())
            {
                Component component = null;
                int order = 0;
                string type = null;
                string name = null;
                string description = null;
                bool ignoreComponent = false;
                string status = null;
                string directory = null;
                string filename = null;
                order = Convert.ToInt32(componentElement.Attribute("Order").Value);
                type = componentElement.Attribute("Type").Value;
                name = componentElement.Attribute("Name").Value;
                description = componentElement.Attribute("Description").Value;
                ignoreComponent = Convert.ToBoolean(componentElement.Attribute("IgnoreComponent").Value);
                status = componentElement.Attribute("Status").Value;
                directory = componentElement.Attribute("Directory").Value;
                filename = componentElement.Attribute("Filename").Value;
                component = new Component
                {
                    Order = order,
                    Type = type,
                    Name = name,
                    Description = description,
                    IgnoreComponent = ignoreComponent,
                    Status = status,
                    Directory = directory,
                    FileName = filename
                };
                // CPath joins the two parts with a backslash. For example, Directory "Scripts" and
                // FileName "a.vbs" give "Scripts\a.vbs". A Directory that already ends with a
                // backslash yields a doubled separator.
                component.CPath = component.Directory + "\\" + component.FileName;
                ComponentsColl.Add(component);
            }
        }

        private void InitializePreConversionOperationsColl()
        {
            PreConversionOperationsColl.Clear();
            string filePath = XmlDataDirectory + PreConvOperationFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // Every attribute is required, and Order must parse as an integer. Entries keep file
            // order.
            foreach (XElement operationElement in rootElement.Elements())
            {
                PreConvOperation preConvOperation = null;
                int order = 0;
                string operation = null;
                string details = null;
                string status = null;
                string storedProcedure = null;
                order = Convert.ToInt32(operationElement.Attribute("Order").Value);
                operation = operationElement.Attribute("Operation").Value;
                details = operationElement.Attribute("Details").Value;
                status = operationElement.Attribute("Status").Value;
                storedProcedure = operationElement.Attribute("StoredProcedure").Value;
                preConvOperation = new PreConvOperation
                {
                    Order = order,
                    Operation = operation,
                    Details = details,
                    Status = status,
                    StoredProcedure = storedProcedure
                };
                PreConversionOperationsColl.Add(preConvOperation);
            }
        }

        private void InitializeTextsFieldsQueriesColl()
        {
            TextFieldsQueriesColl.Clear();
            string filePath = XmlDataDirectory + TextsFieldsQueriesFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // ID, Table and Field are required attributes. ID stays a string.
            foreach (XElement queryElement in rootElement.Elements())
            {
                TextFieldQuery textFieldQuery = null;
                string id = null;
                string table = null;
                string field = null;
                string sqlQuery = null;
                id = queryElement.Attribute("ID").Value;
                table = queryElement.Attribute("Table").Value;
                field = queryElement.Attribute("Field").Value;
                // The SQL text is the element's Value, which is the concatenated text content of
                // the element and all its descendants.
                sqlQuery = queryElement.Value;
                textFieldQuery = new TextFieldQuery
                {
                    ID = id,
                    TargetTableName = table,
                    TargetFieldName = field,
                    SqlQuery = sqlQuery
                };
                TextFieldsQueriesColl.Add(textFieldQuery);
            }
        }

        private void InitializePreChecksColl()
        {
            PreChecksColl.Clear();
            string filePath = XmlDataDirectory + PreChecksFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // Name, Details and Status are required. Order, Message and StoredProcedure are
            // optional and default to 0, null and an empty string respectively.
            foreach (XElement checkElement in rootElement.Elements())
            {
                PreCheck preCheck = null;
                int order = 0;
                string name = null;
                string details = null;
                string status = null;
                string message = null;
                string storedProcedure = "";
                XAttribute orderAttribute = checkElement.Attribute("Order");
                if (orderAttribute != null)
                {
                    order = Convert.ToInt32(orderAttribute.Value);
                }
                name = checkElement.Attribute("Name").Value;
                details = checkElement.Attribute("Details").Value;
                status = checkElement.Attribute("Status").Value;
                XAttribute messageAttribute = checkElement.Attribute("Message");
                if (messageAttribute != null)
                {
                    message = messageAttribute.Value;
                }
                XAttribute storedProcedureAttribute = checkElement.Attribute("StoredProcedure");
                if (storedProcedureAttribute != null)
                {
                    storedProcedure = storedProcedureAttribute.Value;
                }
                preCheck = new PreCheck
                {
                    Order = order,
                    Name = name,
                    Details = details,
                    Status = status,
                    Message = message,
                    StoredProcedure = storedProcedure
                };
                PreChecksColl.Add(preCheck);
            }
        }

        private void InitializeTasksToDoColl()
        {
            TasksToDoColl.Clear();
            string filePath = XmlDataDirectory + TasksToDoFileName;
            if (!File.Exists(filePath))
            {
                return;
            }
            XDocument xmlDoc = null;
            XElement rootElement = null;
            if (File.Exists(filePath))
            {
                xmlDoc = XDocument.Load(filePath);
            }
            rootElement = ((xmlDoc == null) ? new XElement("Dummy") : xmlDoc.Root);
            // Topic, Status and Comments are all required on each element.
            foreach (XElement taskElement in rootElement.Elements())
            {
                TaskToDo taskToDo = null;
                string topic = null;
                string status = null;
                string comments = null;
                topic = taskElement.Attribute("Topic").Value;
                status = taskElement.Attribute("Status").Value;
                comments = taskElement.Attribute("Comments").Value;
                taskToDo = new TaskToDo
                {
                    Topic = topic,
                    Status = status,
                    Comments = comments
                };
                TasksToDoColl.Add(taskToDo);
            }
        }

        /// <summary>
        /// Writes TabsInfoListColl back to the file that InitializeTabsInfoListColl reads, using
        /// the same TabInfo element and Name and Description attributes. Any existing file is fully
        /// replaced.
        /// </summary>
        public void SaveTabsInfoAsXML()
        {
            string path = XmlDataDirectory + TabsInfoFileName;
            XElement rootElement = new XElement("TabsInfo");
            foreach (TabInfo tabInfo in TabsInfoListColl)
            {
                XElement tabElement = null;
                tabElement = new XElement("TabInfo");
                tabElement.SetAttributeValue("Name", tabInfo.Name);
                tabElement.SetAttributeValue("Description", tabInfo.Description);
                rootElement.Add(tabElement);
            }
            // append: false overwrites the file. Encoding.Unicode writes UTF-16 with a byte-order
            // mark, so readers must accept that encoding.
            StreamWriter streamWriter = new StreamWriter(path, append: false, Encoding.Unicode);
            rootElement.Save(streamWriter, SaveOptions.None);
            streamWriter.Close();
            streamWriter = null;
        }

        /// <summary>
        /// Reads every row of ZZ_UDCDTYPE for the chosen database and writes them as XML, grouped
        /// by TYPE_NAME. The file goes to the standard or custom input directory, chosen by
        /// databaseType. A query failure shows a message box instead of throwing.
        /// </summary>
        public void ExportSourceLists(DmDatabaseType databaseType)
        {
            SqlConnection sqlConnection = null;
            List<DbRow> dbRows = new List<DbRow>();
            sqlConnection = new SqlConnection(DBConnMgr.GetConnectionString(databaseType));
            try
            {
                sqlConnection.Open();
                // The single SELECT runs inside a read-committed transaction that is committed
                // right after the query.
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);
                string sqlQuery = string.Empty;
                sqlQuery = "SELECT * FROM ZZ_UDCDTYPE ORDER BY TYPE_NAME, VALUE_ID";
                dbRows = DBConnMgr.QueryDB(sqlConnection, sqlTransaction, sqlQuery);
                sqlTransaction.Commit();
                sqlTransaction = null;
                sqlConnection.Close();
                // The connection is set to null after the explicit close, so the finally block
                // only closes a connection left open by an exception.
                sqlConnection = null;
            }
            catch (Exception ex)
            {
                // The error is only shown to the user. If the query never returned, dbRows is
                // still the empty list, and the method ends below without writing anything.
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sqlConnection != null)
                    sqlConnection.Close();
            }
            // With no rows, no file is written and no message is shown.
            if (dbRows.Count <= 0)
            {
                return;
            }
            XElement rootElement = new XElement("ZZ_UDCDTYPE");
            string previousTypeName = null;
            XElement groupElement = null;
            for (int i = 0; i < dbRows.Count; i++)
            {
                string typeName = null;
                string valueId = null;
                string shortDescription = null;
                typeName = dbRows[i].GetValue("TYPE_NAME");
                valueId = dbRows[i].GetValue("VALUE_ID");
                shortDescription = dbRows[i].GetValue("SHORT_DESCR");
                // Grouping relies on the ORDER BY, since a new GROUP starts whenever the type name
                // differs from the previous row's, ignoring case. For example, rows (A,1), (A,2),
                // (B,1) give GROUP A with two ROWs and GROUP B with one. On the first row
                // previousTypeName is null, so a non-null name always opens a group.
                if (string.Compare(typeName, previousTypeName, ignoreCase: true) != 0)
                {
                    groupElement = new XElement("GROUP");
                    groupElement.SetAttributeValue("TYPE_NAME", typeName);
                    rootElement.Add(groupElement);
                }
                XElement rowElement = new XElement("ROW");
                rowElement.SetAttributeValue("VALUE_ID", valueId);
                rowElement.SetAttributeValue("SHORT_DESCR", shortDescription);
                groupElement.Add(rowElement);
                previousTypeName = typeName;
            }
            string filePath = null;
            // Standard selects the standard input file. Any other DmDatabaseType value writes the
            // custom file.
            filePath = ((databaseType == DmDatabaseType.Standard) ? (StandardInputXmlDirectory + StandardSourceListValuesFileName) : (CustomInputXmlDirectory + CustomSourceListValuesFileName));
            // The file is overwritten in UTF-16, the same way SaveTabsInfoAsXML writes.
            StreamWriter streamWriter = new StreamWriter(filePath, append: false, Encoding.Unicode);
            rootElement.Save(streamWriter, SaveOptions.None);
            streamWriter.Close();
            streamWriter = null;
            // The success message shows the full path of the file written.
            System.Windows.MessageBox.Show($"File generated sucessfully:\n- {filePath}");
        }
    }
}
