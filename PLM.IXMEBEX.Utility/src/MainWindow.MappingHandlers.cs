/*
 * Event handlers for the main window's mapping, masks, preloaded-data and help tabs. Most handlers
 * read one of the window's Selected... properties and then either edit the selected mapping object
 * in place or add and remove items in ViewModel collections. Saving and script generation go to
 * ViewModel methods, with DmDatabaseType.Standard or DmDatabaseType.Custom choosing the database.
 * Table selection handlers store the first added item in a Selected... property that later button
 * handlers read. For the custom table mappings and for the masks table, they also rebuild
 * window-level subset collections filtered from ViewModel collections. Standard and custom tabs
 * have parallel handlers that differ only in which properties and collections they touch.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PLM.IXMEBEX.Utility
{
    public partial class MainWindow : Window
    {
        #region EventHandlers

        #region TableMapping Events

        /// <summary>
        /// Rebuilds both custom fields-mapping subsets when the selected table mapping changes.
        /// Only the first added item counts. If nothing was added, or the item is not a
        /// ProvTableMapping, the selection becomes null and both subsets end up empty.
        /// </summary>
        private void CustomFieldsMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            // The check only makes the handler do nothing until the DataContext is a
            // MainWindowViewModel.
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            // Both subsets are cleared first so that a new or cleared selection never keeps rows
            // from the previous table mapping.
            CustomFieldsMappingTab_ProvFieldsMappingSubsetColl.Clear();
            CustomFieldsMappingTab_SourceTableFieldsSubsetColl.Clear();

            this.CustomFieldsMappingTab_SelectedProvTableMapping = selectedObj as ProvTableMapping;

            if (this.CustomFieldsMappingTab_SelectedProvTableMapping != null)
            {
                // The same collection instances are kept and only their contents change, item by
                // item.
                foreach (ProvFieldMapping mapping in this.CustomFieldsMappingTab_SelectedProvTableMapping.FieldsMapping)
                {
                    CustomFieldsMappingTab_ProvFieldsMappingSubsetColl.Add(mapping);
                }
            }

            SourceTable selectedSourceTable = null;

            // The source table is found by the stored SourceBaseTableName, not through the
            // SourceBaseTable object reference.
            string tableName = null;
            if (this.CustomFieldsMappingTab_SelectedProvTableMapping != null)
            {
                tableName = this.CustomFieldsMappingTab_SelectedProvTableMapping.SourceBaseTableName;
            }

            // A null or empty name skips the lookup, so the source fields subset stays empty.
            if(!string.IsNullOrEmpty(tableName))
            {
                foreach(SourceTable sourceTable in ViewModel.CustomSourceTablesColl)
                {
                    // Case-insensitive match: a mapping naming "ORDERS" finds a source table named
                    // "Orders". The first match in CustomSourceTablesColl wins because of the
                    // break.
                    if (string.Compare(sourceTable.Name, tableName, true) == 0)
                    {
                        selectedSourceTable = sourceTable;
                        break;
                    }
                }
            }

            // When no source table matches, the source fields list is left empty while the field
            // mappings are still shown.
            if (selectedSourceTable != null)
            {
                foreach (SourceField sourceField in selectedSourceTable.Fields)
                {
                    CustomFieldsMappingTab_SourceTableFieldsSubsetColl.Add(sourceField);
                }
            }

        }

        /// <summary>
        /// Stores the chosen field mapping for the custom map and clear field buttons. When the
        /// change only removed items, this becomes null, and those buttons then do nothing.
        /// </summary>
        private void CustomFieldsMappingTab_ProvFieldsMapping_Table_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            this.CustomFieldsMappingTab_SelectedProvFieldMapping = selectedObj as ProvFieldMapping;

        }

        /// <summary>
        /// Stores the source field that CustomFieldsMappingTab_MapFieldButton_Click links to the
        /// selected field mapping. It is null when the change added nothing.
        /// </summary>
        private void CustomFieldsMappingTab_SourceFieldsList_Table_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            this.CustomFieldsMappingTab_SelectedSourceField = selectedObj as SourceField;
        }
        #endregion

        #region DMStandardDatabase_ListTypesMappingTab event handlers
        /// <summary>
        /// Builds a ListMapping from the selected source and target list types. It takes TypeName
        /// from the source and Domain from the target, and adds one ListValueMapping per source
        /// value carrying its ValueID and ShortDescription. Constants are filled in later on the
        /// list values tab. Nothing happens unless both list types are selected.
        /// </summary>
        private void StandardListTypesMappingTab_DefineMappingButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedSourceListType = StandardListTypesMappingTab_SelectedSourceListType;
            var selectedTargetListType = StandardListTypesMappingTab_SelectedTargetListType;
            if (selectedSourceListType != null && selectedTargetListType != null)
            {
                ListMapping listMapping = new ListMapping();
                listMapping.SourceList = selectedSourceListType;
                listMapping.TypeName = selectedSourceListType.TypeName;
                listMapping.TargetList = selectedTargetListType;
                listMapping.Domain = selectedTargetListType.Domain;
                foreach (SourceListValue sourceValue in selectedSourceListType.Values)
                {
                    ListValueMapping valueMapping = new ListValueMapping();
                    valueMapping.ValueID = sourceValue.ValueID;
                    valueMapping.ValueDescription = sourceValue.ShortDescription;
                    listMapping.ValueMappingsList.Add(valueMapping);
                }

                // The duplicate check runs after the new mapping is built, so a rejected mapping
                // is simply dropped. TypeName and Domain are compared with ==, which is
                // case-sensitive: "Color"/"X" and "COLOR"/"X" are not treated as duplicates.
                if(ViewModel.StandardListMappingColl.Count > 0)
                {
                    var filterList = from m in ViewModel.StandardListMappingColl.AsEnumerable().Cast<ListMapping>()
                                     where m.TypeName == listMapping.TypeName &&
                                     m.Domain == listMapping.Domain
                                     select m;
                    if(filterList.ToList().Count > 0)
                    {
                        MessageBox.Show("Duplicate combination of TYPE_NAME and DOMAIN not allowed.");
                        return;
                    }
                }

                ViewModel.StandardListMappingColl.Add(listMapping);
            }
        }

        /// <summary>
        /// The list types tab and the list values tab both call SaveListMapping with the standard
        /// database type.
        /// </summary>
        private void StandardListTypesMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveListMapping(DmDatabaseType.Standard);
        }

        /// <summary>
        /// Needs a selected list mapping. The mapping is removed from the standard collection
        /// together with the value mappings it holds.
        /// </summary>
        private void StandardListTypesMappingTab_DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedListMapping = StandardListTypesMappingTab_SelectedListTypesMapping;
            if (selectedListMapping != null)
            {
                ViewModel.StandardListMappingColl.Remove(selectedListMapping);
            }
        }
        #endregion

        #region DMStandardDatabase_ListValuesMappingTab event handlers
        /// <summary>
        /// Copies the selected target value's ConstantID and Description onto the selected value
        /// mapping, overwriting any earlier constant. Both selections are required.
        /// </summary>
        private void StandardListValuesMappingTab_MapValueIDToConstantButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.StandardListValuesMappingTab_SelectedListValueMapping != null && this.StandardListValuesMappingTab_SelectedTargetListValue != null)
            {
                StandardListValuesMappingTab_SelectedListValueMapping.ConstantID = StandardListValuesMappingTab_SelectedTargetListValue.ConstantID;
                StandardListValuesMappingTab_SelectedListValueMapping.ConstantDescription = StandardListValuesMappingTab_SelectedTargetListValue.Description;
            }
        }

        /// <summary>
        /// Writes ConstantID -1 and an empty description as the cleared state of the selected value
        /// mapping. The map, map-by-sequence and re-adjust buttons overwrite this state.
        /// </summary>
        private void StandardListValuesMappingTab_ClearMappingButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.StandardListValuesMappingTab_SelectedListValueMapping != null)
            {
                this.StandardListValuesMappingTab_SelectedListValueMapping.ConstantID = -1;
                this.StandardListValuesMappingTab_SelectedListValueMapping.ConstantDescription = "";
            }
        }

        /// <summary>
        /// Pairs values by position: the i-th value mapping takes the i-th target value's constant.
        /// With three source values and three targets, item 0 takes target 0's ConstantID and
        /// Description, item 1 takes target 1's, and so on. If the counts differ, for example 3 and
        /// 4, nothing is changed at all.
        /// </summary>
        private void StandardListValuesMappingTab_MapBySequenceButton_Click(object sender, RoutedEventArgs e)
        {
            if (StandardListValuesMappingTab_ListValueMappingSubsetColl.Count == StandardListValuesMappingTab_TargetListValuesSubsetColl.Count)
            {
                for (int i = 0; i < StandardListValuesMappingTab_ListValueMappingSubsetColl.Count; i++)
                {
                    var listValueMapping = StandardListValuesMappingTab_ListValueMappingSubsetColl.ElementAt(i) as ListValueMapping;
                    var targetListValue = StandardListValuesMappingTab_TargetListValuesSubsetColl.ElementAt(i) as TargetListValue;
                    listValueMapping.ConstantID = targetListValue.ConstantID;
                    listValueMapping.ConstantDescription = targetListValue.Description;
                }
            }
        }

        /// <summary>
        /// Same save call as the list types tab.
        /// </summary>
        private void StandardListValuesMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveListMapping(DmDatabaseType.Standard);
        }

        private void StandardListValuesMappingTab_GenerateEnumMappingScriptsButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.GenerateEnumMappingScript(DmDatabaseType.Standard);
        }

        #endregion

        #region DMStandardDatabase_TablesMappingTab event handlers
        /// <summary>
        /// Unlinks the selected target table mapping. It sets SourceBaseTable to null and
        /// SourceBaseTableName to "" together, so the object and its name stay consistent.
        /// </summary>
        private void StandardTablesMappingTab_ClearTableMappingButton_Click(object sender, RoutedEventArgs e)
        {
            if(this.StandardTablesMapping_SelectedProvTableMapping != null)
            {
                this.StandardTablesMapping_SelectedProvTableMapping.SourceBaseTable = null;
                this.StandardTablesMapping_SelectedProvTableMapping.SourceBaseTableName = "";
            }
        }

        /// <summary>
        /// Needs both a target table mapping and a source table selected. It stores the source
        /// table object and its Name together, so the two stay in step.
        /// </summary>
        private void StandardTablesMappingTab_MapSourceTableToTargetTableButton_Click(object sender, RoutedEventArgs e)
        {
            if(this.StandardTablesMapping_SelectedProvTableMapping != null && this.StandardTablesMapping_SelectedSourceTable != null)
            {
                this.StandardTablesMapping_SelectedProvTableMapping.SourceBaseTable = this.StandardTablesMapping_SelectedSourceTable;
                this.StandardTablesMapping_SelectedProvTableMapping.SourceBaseTableName = this.StandardTablesMapping_SelectedSourceTable.Name;
            }
        }

        /// <summary>
        /// The tables tab and the fields tab both call SaveTablesMapping with the same database
        /// type.
        /// </summary>
        private void StandardTablesMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveTablesMapping(DmDatabaseType.Standard);
        }

        private void StandardTablesMappingTab_ExportCommentsToXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.ExportTablesMappingCommentsAsXML(DmDatabaseType.Standard);
        }
        #endregion

        #region DMStandardDatabase_FieldsMappingTab event handlers
        private void StandardFieldsMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveTablesMapping(DmDatabaseType.Standard);
        }

        /// <summary>
        /// Clears both the linked source field object and its name on the selected field mapping.
        /// </summary>
        private void StandardFieldsMappingTab_ClearFieldMappingButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.StandardFieldsMappingTab_SelectedProvFieldMapping != null)
            {
                this.StandardFieldsMappingTab_SelectedProvFieldMapping.SourceBaseField = null;
                this.StandardFieldsMappingTab_SelectedProvFieldMapping.SourceBaseFieldName = "";
            }
        }

        /// <summary>
        /// Needs both a field mapping and a source field selected. The mapping keeps the field
        /// object and its Name side by side.
        /// </summary>
        private void StandardFieldsMappingTab_MapFieldButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.StandardFieldsMappingTab_SelectedProvFieldMapping != null && this.StandardFieldsMappingTab_SelectedSourceField != null)
            {
                this.StandardFieldsMappingTab_SelectedProvFieldMapping.SourceBaseField = this.StandardFieldsMappingTab_SelectedSourceField;
                this.StandardFieldsMappingTab_SelectedProvFieldMapping.SourceBaseFieldName = this.StandardFieldsMappingTab_SelectedSourceField.Name;
            }
        }

        /// <summary>
        /// Fills SourceBaseFieldName on each visible field mapping whose target description equals
        /// a source field name once spaces and underscores are removed and case is ignored. Only
        /// the name is set; SourceBaseField is left as it was. For example, "Part Number" and
        /// "PART_NUMBER" both become "partnumber" and match.
        /// </summary>
        private void StandardFieldsMappingTab_GuessFieldsMappingButton_Click(object sender, RoutedEventArgs e)
        {
            string targetFieldDescription = null;
            string sourceFieldName = null;

            foreach (ProvFieldMapping provFieldMapping in StandardFieldsMappingTab_ProvFieldsMappingSubsetColl)
            {
                targetFieldDescription = provFieldMapping.TargetFieldDescription;
                // The first matching source field wins. A field mapping with no match keeps
                // whatever SourceBaseFieldName it already had.
                foreach (SourceField sourceField in StandardFieldsMappingTab_SourceTableFieldsSubsetColl)
                {
                    sourceFieldName = sourceField.Name;
                    // Empty descriptions and names are skipped, so an empty description can never
                    // match an empty field name.
                    if (!string.IsNullOrEmpty(targetFieldDescription) && !string.IsNullOrEmpty(sourceFieldName))
                    {
                        // Storing the normalized description back is harmless on later passes,
                        // because removing spaces and underscores and lowercasing a second time
                        // gives the same string.
                        targetFieldDescription = targetFieldDescription.Replace(" ", "").Replace("_", "").ToLower();
                        sourceFieldName = sourceFieldName.Replace(" ", "").Replace("_", "").ToLower();
                        if (targetFieldDescription == sourceFieldName)
                        {
                            provFieldMapping.SourceBaseFieldName = sourceField.Name;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region DMCustomDatabase_ListTypesMappingTab event handlers

        /// <summary>
        /// Works the same way as the standard define handler but against CustomListMappingColl. The
        /// duplicate TypeName and Domain check therefore looks only at custom mappings.
        /// </summary>
        private void CustomListTypesMappingTab_DefineMappingButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedSourceListType = CustomListTypesMappingTab_SelectedSourceListType;
            var selectedTargetListType = CustomListTypesMappingTab_SelectedTargetListType;
            if (selectedSourceListType != null && selectedTargetListType != null)
            {
                ListMapping listMapping = new ListMapping();
                listMapping.SourceList = selectedSourceListType;
                listMapping.TypeName = selectedSourceListType.TypeName;
                listMapping.TargetList = selectedTargetListType;
                listMapping.Domain = selectedTargetListType.Domain;
                foreach (SourceListValue sourceValue in selectedSourceListType.Values)
                {
                    ListValueMapping valueMapping = new ListValueMapping();
                    valueMapping.ValueID = sourceValue.ValueID;
                    valueMapping.ValueDescription = sourceValue.ShortDescription;
                    listMapping.ValueMappingsList.Add(valueMapping);
                }

                if (ViewModel.CustomListMappingColl.Count > 0)
                {
                    var filterList = from m in ViewModel.CustomListMappingColl.AsEnumerable().Cast<ListMapping>()
                                     where m.TypeName == listMapping.TypeName && 
                                        m.Domain == listMapping.Domain
                                     select m;
                    if (filterList.ToList().Count > 0)
                    {
                        MessageBox.Show("Duplicate combination of TYPE_NAME and DOMAIN not allowed.");
                        return;
                    }
                }

                this.ViewModel.CustomListMappingColl.Add(listMapping);
            }

        }

        /// <summary>
        /// Same save call as the custom list values tab.
        /// </summary>
        private void CustomListTypesMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveListMapping(DmDatabaseType.Custom);
        }

        /// <summary>
        /// Needs a selected custom list mapping, which is then removed from CustomListMappingColl.
        /// </summary>
        private void CustomListTypesMappingTab_DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedListMapping = CustomListTypesMappingTab_SelectedListTypesMapping;
            if (selectedListMapping != null)
            {
                ViewModel.CustomListMappingColl.Remove(selectedListMapping);
            }
        }

        #endregion

        #region DMCustomDatabase_ListValuesMappingTab event handlers

        /// <summary>
        /// Copies the selected target constant onto the selected custom value mapping, replacing
        /// any earlier one. Both selections are required.
        /// </summary>
        private void CustomListValuesMappingTab_MapValueIDToConstantButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CustomListValuesMappingTab_SelectedListValueMapping != null && this.CustomListValuesMappingTab_SelectedTargetListValue != null)
            {
                CustomListValuesMappingTab_SelectedListValueMapping.ConstantID = CustomListValuesMappingTab_SelectedTargetListValue.ConstantID;
                CustomListValuesMappingTab_SelectedListValueMapping.ConstantDescription = CustomListValuesMappingTab_SelectedTargetListValue.Description;
            }
        }

        /// <summary>
        /// Writes -1 and an empty description, the same cleared state the standard tab uses.
        /// </summary>
        private void CustomListValuesMappingTab_ClearMappingButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CustomListValuesMappingTab_SelectedListValueMapping != null)
            {
                this.CustomListValuesMappingTab_SelectedListValueMapping.ConstantID = -1;
                this.CustomListValuesMappingTab_SelectedListValueMapping.ConstantDescription = "";
            }
        }

        /// <summary>
        /// Pairs by position, as the standard tab does. Nothing changes unless both subsets have
        /// the same count.
        /// </summary>
        private void CustomListValuesMappingTab_MapBySequenceButton_Click(object sender, RoutedEventArgs e)
        {
            if (CustomListValuesMappingTab_ListValueMappingSubsetColl.Count == CustomListValuesMappingTab_TargetListValuesSubsetColl.Count)
            {
                for (int i = 0; i < CustomListValuesMappingTab_ListValueMappingSubsetColl.Count; i++)
                {
                    var listValueMapping = CustomListValuesMappingTab_ListValueMappingSubsetColl.ElementAt(i) as ListValueMapping;
                    var targetListValue = CustomListValuesMappingTab_TargetListValuesSubsetColl.ElementAt(i) as TargetListValue;
                    listValueMapping.ConstantID = targetListValue.ConstantID;
                    listValueMapping.ConstantDescription = targetListValue.Description;
                }
            }
        }

        /// <summary>
        /// Copies constants from the matching standard list mapping onto the selected custom one. A
        /// standard mapping matches when TypeName, Domain, VBScriptName and VBScriptFunctionName
        /// all equal the custom mapping's values, ignoring case. Without a selection or a match,
        /// nothing changes.
        /// </summary>
        private void CustomListValuesMappingTab_ReAdjustButton_Click(object sender, RoutedEventArgs e)
        {
            ListMapping customListMapping = this.CustomListValuesMappingTab_SelectedListMapping;
            ListMapping standardListMapping = null;
            if (customListMapping == null) return;

            // The loop has no break, so when several standard mappings match, the last one in the
            // collection is used.
            foreach (ListMapping candidateMapping in ViewModel.StandardListMappingColl)
            {
                if (string.Compare(candidateMapping.TypeName, customListMapping.TypeName, true) == 0 &&
                    string.Compare(candidateMapping.Domain, customListMapping.Domain, true) == 0 &&
                    string.Compare(candidateMapping.VBScriptName, customListMapping.VBScriptName, true) == 0 &&
                    string.Compare(candidateMapping.VBScriptFunctionName, customListMapping.VBScriptFunctionName, true) == 0)
                {
                    standardListMapping = candidateMapping;
                }
            }
            if (standardListMapping == null) return;

            // Values are paired by ValueDescription with a case-sensitive compare (false means
            // case is not ignored). A custom "Red" takes the constant of a standard "Red" but not
            // of "RED". Custom values with no match keep their current constant.
            foreach(ListValueMapping customValueMapping in customListMapping.ValueMappingsList)
            {
                string valueDesc = customValueMapping.ValueDescription;
                foreach(ListValueMapping standardValueMapping in standardListMapping.ValueMappingsList)
                {
                    if(string.Compare(standardValueMapping.ValueDescription, valueDesc, false) == 0)
                    {
                        customValueMapping.ConstantID = standardValueMapping.ConstantID;
                        customValueMapping.ConstantDescription = standardValueMapping.ConstantDescription;
                        // The first standard value with the same description supplies the
                        // constant.
                        break;
                    }
                }
            }
        }

        private void CustomListValuesMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveListMapping(DmDatabaseType.Custom);
        }

        private void CustomListValuesMappingTab_GenerateEnumMappingScriptsButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.GenerateEnumMappingScript(DmDatabaseType.Custom);
        }
        #endregion

        #region DMCustomDatabase_TablesMappingTab
        /// <summary>
        /// Unlinks the selected custom table mapping by clearing the object and the name together.
        /// </summary>
        private void CustomTablesMappingTab_ClearTableMappingButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CustomTablesMapping_SelectedProvTableMapping != null)
            {
                this.CustomTablesMapping_SelectedProvTableMapping.SourceBaseTable = null;
                this.CustomTablesMapping_SelectedProvTableMapping.SourceBaseTableName = "";
            }
        }

        /// <summary>
        /// The SourceBaseTableName set here is what
        /// CustomFieldsMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged uses to fill the
        /// source fields list. The name and the object must therefore be set together.
        /// </summary>
        private void CustomTablesMappingTab_MapSourceTableToTargetTableButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CustomTablesMapping_SelectedProvTableMapping != null && this.CustomTablesMapping_SelectedSourceTable != null)
            {
                this.CustomTablesMapping_SelectedProvTableMapping.SourceBaseTable = this.CustomTablesMapping_SelectedSourceTable;
                this.CustomTablesMapping_SelectedProvTableMapping.SourceBaseTableName = this.CustomTablesMapping_SelectedSourceTable.Name;
            }
        }

        private void CustomTablesMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveTablesMapping(DmDatabaseType.Custom);
        }

        private void CustomTablesMappingTab_ExportCommentsToXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.ExportTablesMappingCommentsAsXML(DmDatabaseType.Custom);
        }
        #endregion

        #region DMCustomDatabase_FieldsMappingTab
        /// <summary>
        /// Same SaveTablesMapping call as the custom tables tab.
        /// </summary>
        private void CustomFieldsMappingTab_SaveAsXMLButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SaveTablesMapping(DmDatabaseType.Custom);
        }

        /// <summary>
        /// Clears both the field object and its name on the selected custom field mapping.
        /// </summary>
        private void CustomFieldsMappingTab_ClearFieldMappingButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CustomFieldsMappingTab_SelectedProvFieldMapping != null)
            {
                this.CustomFieldsMappingTab_SelectedProvFieldMapping.SourceBaseField = null;
                this.CustomFieldsMappingTab_SelectedProvFieldMapping.SourceBaseFieldName = "";
            }
        }

        /// <summary>
        /// Needs both selections. It stores the source field object and its Name on the field
        /// mapping.
        /// </summary>
        private void CustomFieldsMappingTab_MapFieldButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CustomFieldsMappingTab_SelectedProvFieldMapping != null && this.CustomFieldsMappingTab_SelectedSourceField != null)
            {
                this.CustomFieldsMappingTab_SelectedProvFieldMapping.SourceBaseField = this.CustomFieldsMappingTab_SelectedSourceField;
                this.CustomFieldsMappingTab_SelectedProvFieldMapping.SourceBaseFieldName = this.CustomFieldsMappingTab_SelectedSourceField.Name;
            }
        }
        /// <summary>
        /// Uses the same matching as the standard guess button, but it walks the two tables'
        /// ItemsSource instead of subset properties. Each item must be a ProvFieldMapping or a
        /// SourceField, or the foreach casts throw.
        /// </summary>
        private void CustomFieldsMappingTab_GuessFieldsMappingButton_Click(object sender, RoutedEventArgs e)
        {
            string targetFieldDescription = null;
            string sourceFieldName = null;

            foreach(ProvFieldMapping provFieldMapping in CustomFieldsMappingTab_ProvFieldsMapping_Table.ItemsSource)
            {
                targetFieldDescription = provFieldMapping.TargetFieldDescription;
                foreach(SourceField sourceField in CustomFieldsMappingTab_SourceFieldsList_Table.ItemsSource)
                {
                    sourceFieldName = sourceField.Name;
                    if(!string.IsNullOrEmpty(targetFieldDescription) && !string.IsNullOrEmpty(sourceFieldName))
                    {
                        targetFieldDescription = targetFieldDescription.Replace(" ", "").Replace("_", "").ToLower();
                        sourceFieldName = sourceFieldName.Replace(" ", "").Replace("_", "").ToLower();
                        if(targetFieldDescription == sourceFieldName)
                        {
                            provFieldMapping.SourceBaseFieldName = sourceField.Name;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region DMTableMasksTab_Events
        /// <summary>
        /// Shows everything tied to the selected mask: its DB_QUERY text, plus the rows of five
        /// ViewModel collections whose mask key equals the mask's MASK_ID, ignoring case.
        /// </summary>
        private void MasksTable_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];
            SelectedMask = selectedObj as Mask;

            // The subsets are cleared before filling so rows from the previous mask never mix with
            // the new ones; with the selection emptied they stay empty.
            this.MigMaskSubsetColl.Clear();
            this.MigMaskSegmentSubsetColl.Clear();
            this.MigMaskConditionSubsetColl.Clear();
            this.ProjMaskSubsetColl.Clear();
            this.MigMaskNextKeySubsetColl.Clear();
            this.MasksDbQueryTextBox.Text = string.Empty;

            // The query box has already been blanked, so a deselection leaves it empty as well.
            if (SelectedMask == null) return;

            string selectedMaskID = SelectedMask.MASK_ID;

            this.MasksDbQueryTextBox.Text = SelectedMask.DB_QUERY;
            // MigMask, segment, condition and next-key rows carry the key in a lowercase mask
            // property, while ProjMask rows use MASK_ID instead.
            foreach(MigMask mask in ViewModel.MigMaskColl)
            {
                // For example, a row whose mask is "dkey" joins the subset when the selected
                // mask's MASK_ID is "DKEY".
                if(string.Compare(mask.mask, selectedMaskID, true) == 0)
                {
                    this.MigMaskSubsetColl.Add(mask);
                }
            }
            foreach (MigMaskSegment segment in ViewModel.MigMaskSegmentColl)
            {
                if (string.Compare(segment.mask, selectedMaskID, true) == 0)
                {
                    this.MigMaskSegmentSubsetColl.Add(segment);
                }
            }
            foreach (MigMaskCondition condition in ViewModel.MigMaskConditionColl)
            {
                if (string.Compare(condition.mask, selectedMaskID, true) == 0)
                {
                    this.MigMaskConditionSubsetColl.Add(condition);
                }
            }
            foreach (ProjMask projMask in ViewModel.ProjMaskColl)
            {
                if (string.Compare(projMask.MASK_ID, selectedMaskID, true) == 0)
                {
                    this.ProjMaskSubsetColl.Add(projMask);
                }
            }
            foreach (MigMaskNextKey nextKey in ViewModel.MigMaskNextKeyColl)
            {
                if (string.Compare(nextKey.mask, selectedMaskID, true) == 0)
                {
                    this.MigMaskNextKeySubsetColl.Add(nextKey);
                }
            }
        }
        /// <summary>
        /// Fills the shared preloaded-data table with a fixed list of roles. ClassInfo generates a
        /// runtime type named Roles with string properties Role and Description. The columns bind
        /// to those property names, and two instances are created and filled through reflection.
        /// </summary>
        private void PreLoadedDataTab_RolesButton_Click(object sender, RoutedEventArgs e)
        {
            Integration.Controls.Table table = this.PreLoadedDataTable;
            // Columns are cleared first because both buttons of this tab share PreLoadedDataTable.
            table.Columns.Clear();

            Integration.Controls.Column column = null;
            Binding binding = null;

            ClassInfo classInfo = new ClassInfo();
            classInfo.ClassName = "Roles";
            classInfo.BaseClassType = typeof(Integration.Controls.BasePropertyChanged);

            AttributeInfo attrInfo = new AttributeInfo();
            attrInfo.AttributeName = "Role";
            attrInfo.AttributeType = typeof(string);
            attrInfo.IsVirtual = true;

            classInfo.AttributesList.Add(attrInfo);

            attrInfo = new AttributeInfo();
            attrInfo.AttributeName = "Description";
            attrInfo.AttributeType = typeof(string);
            attrInfo.IsVirtual = true;
            classInfo.AttributesList.Add(attrInfo);

            #region Source Table Columns

            // Each column's Binding path must equal an AttributeName added above. Otherwise the
            // cell has no property to read.
            column = new Integration.Controls.TextColumn();
            column.InitialWidth = 40;
            column.Header = "Role";
            column.UniqueID = "Role";
            binding = new Binding("Role");
            binding.Mode = BindingMode.OneWay;
            column.Binding = binding;

            // This assignment replaces the 40 set above, so the column starts 100 wide.
            column.InitialWidth = 100;
            table.Columns.Add(column);

            column = new Integration.Controls.TextColumn();
            column.InitialWidth = 40;
            column.Header = "Description";
            column.UniqueID = "Description";
            binding = new Binding("Description");
            binding.Mode = BindingMode.OneWay;
            column.Binding = binding;

            column.InitialWidth = 200;
            table.Columns.Add(column);

            #endregion
            // GenerateClass has to run before ClassType is read. GetProperty then relies on the
            // names Role and Description given to the attributes.
            classInfo.GenerateClass();

            var tableItemType = classInfo.ClassType;

            var roleProp = tableItemType.GetProperty("Role");
            var descriptionProp = tableItemType.GetProperty("Description");

            ObservableCollection<Object> itemsList = new ObservableCollection<Object>();
            Object itemObj = null;

            #region Sample Hard coded values

            // Each row is a new instance of the generated type, filled through the PropertyInfo
            // objects looked up once above.
            itemObj = Activator.CreateInstance(tableItemType);
            roleProp.SetValue(itemObj, "GA");
            descriptionProp.SetValue(itemObj, "General Administrator");
            itemsList.Add(itemObj);

            itemObj = Activator.CreateInstance(tableItemType);
            roleProp.SetValue(itemObj, "PA");
            descriptionProp.SetValue(itemObj, "Poject Administrator");
            itemsList.Add(itemObj);

            #endregion

            // Assigning a new collection replaces whatever the masks button loaded before.
            table.ItemsSource = itemsList;
        }

        /// <summary>
        /// Fills the same shared table with a fixed list of masks. It uses a generated type with
        /// three string properties: Mask, Description and Length. Length is stored as text, for
        /// example "12".
        /// </summary>
        private void PreLoadedDataTab_MasksButton_Click(object sender, RoutedEventArgs e)
        {
            Integration.Controls.Table table = this.PreLoadedDataTable;
            table.Columns.Clear();
            Integration.Controls.Column column = null;
            Binding binding = null;

            ClassInfo classInfo = new ClassInfo();
            classInfo.ClassName = "Masks";
            classInfo.BaseClassType = typeof(Integration.Controls.BasePropertyChanged);

            AttributeInfo attrInfo = new AttributeInfo();
            attrInfo.AttributeName = "Mask";
            attrInfo.AttributeType = typeof(string);
            attrInfo.IsVirtual = true;
            classInfo.AttributesList.Add(attrInfo);

            attrInfo = new AttributeInfo();
            attrInfo.AttributeName = "Description";
            attrInfo.AttributeType = typeof(string);
            attrInfo.IsVirtual = true;
            classInfo.AttributesList.Add(attrInfo);

            attrInfo = new AttributeInfo();
            attrInfo.AttributeName = "Length";
            attrInfo.AttributeType = typeof(string);
            attrInfo.IsVirtual = true;
            classInfo.AttributesList.Add(attrInfo);

            #region Source Table Columns

            column = new Integration.Controls.TextColumn();
            column.InitialWidth = 40;
            column.Header = "Mask";
            column.UniqueID = "Mask";
            binding = new Binding("Mask");
            binding.Mode = BindingMode.OneWay;
            column.Binding = binding;
            // The final widths 150, 300 and 80 replace the 40 set first on each column.
            column.InitialWidth = 150;
            table.Columns.Add(column);

            column = new Integration.Controls.TextColumn();
            column.InitialWidth = 40;
            column.Header = "Description";
            column.UniqueID = "Description";
            binding = new Binding("Description");
            binding.Mode = BindingMode.OneWay;
            column.Binding = binding;
            column.InitialWidth = 300;
            table.Columns.Add(column);

            column = new Integration.Controls.TextColumn();
            column.InitialWidth = 40;
            column.Header = "Length";
            column.UniqueID = "Length";
            binding = new Binding("Length");
            binding.Mode = BindingMode.OneWay;
            column.Binding = binding;
            column.InitialWidth = 80;
            table.Columns.Add(column);
            #endregion
            // The type must be generated before the three property lookups below.
            classInfo.GenerateClass();

            var tableItemType = classInfo.ClassType;

            var maskProp = tableItemType.GetProperty("Mask");
            var descriptionProp = tableItemType.GetProperty("Description");
            var lengthProp = tableItemType.GetProperty("Length");

            ObservableCollection<Object> itemsList = new ObservableCollection<Object>();
            Object itemObj = null;

            #region Sample Hard coded values

            itemObj = Activator.CreateInstance(tableItemType);
            maskProp.SetValue(itemObj, "IKEY1");
            descriptionProp.SetValue(itemObj, "Item Key");
            lengthProp.SetValue(itemObj, "12");
            itemsList.Add(itemObj);

            itemObj = Activator.CreateInstance(tableItemType);
            maskProp.SetValue(itemObj, "IKREV2");
            descriptionProp.SetValue(itemObj, "Item Revision");
            lengthProp.SetValue(itemObj, "6");
            itemsList.Add(itemObj);

            itemObj = Activator.CreateInstance(tableItemType);
            maskProp.SetValue(itemObj, "DKEY");
            descriptionProp.SetValue(itemObj, "Document Key");
            lengthProp.SetValue(itemObj, "9");
            itemsList.Add(itemObj);

            #endregion

            table.ItemsSource = itemsList;
        }

        /// <summary>
        /// IsChecked is a nullable bool. Comparing it with true means an indeterminate state hides
        /// the help, the same as unchecked.
        /// </summary>
        private void ShowContextualHelpCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if(ShowContextualHelpCheckBox.IsChecked == true)
            {
                ContextHelp_Label.Visibility = Visibility.Visible;
                ContextHelp_TextBox.Visibility = Visibility.Visible;
            }
            else
            {
                ContextHelp_Label.Visibility = Visibility.Collapsed;
                ContextHelp_TextBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets the help text only for tab 0 or tab 1; any other index keeps the previous text. The
        /// documentation viewer is reloaded on every tab change, whatever the index.
        /// </summary>
        private void TabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The BaseDirectory setting is joined by plain concatenation, so its value must end
            // with a path separator for the file name to be appended correctly.
            string docFilePath = ConfigurationManager.AppSettings.Get("BaseDirectory") + "Documentation.xml";
            int selectedIndex = tabControl1.SelectedIndex;
            if (selectedIndex == 0)
            {
                ContextHelp_TextBox.Text = "<General Tab>" +
                    "\n\nProvides a summary of various tabs in this dialog." +
                    "\n";
            }
            else if(selectedIndex == 1)
            {
                ContextHelp_TextBox.Text = "<Database Tab>" + 
                    "\n\nUse this tab to specify the database connection details." + 
                    "\n\nConnection details can be specified for following databases:" + 
                    "\n- Standard Application" +
                    "\n- Custom Application" + 
                    "\n- IXMEBEX Application" +
                    "\n";

                // += appends the Standard tab details after the Database tab summary.
                ContextHelp_TextBox.Text += "\n<Standard Tab>" +  
                    "\nSpecify the database details of Standard Application." + 
                    "\n- Server: Specify source database server name." + 
                    "\n- User: Specify database username." + 
                    "\n- Password: Specify user's password." +
                    "\n- Database: Specify database name." +
                    "\n";
            }

            // The file is loaded as XML, turned back into a string and reread through an
            // XmlReader, which XamlReader.Load then parses. A missing file or invalid XML throws
            // here.
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new StringReader(System.Xml.Linq.XDocument.Load(docFilePath).ToString()));

            // The XAML root must be a FlowDocument, or the cast throws.
            flowDocumentViewer.Document = (System.Windows.Documents.FlowDocument)System.Windows.Markup.XamlReader.Load(xmlReader);

        }

        private void SaveMetadataToDBButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveMetadataToDB();
        }

        private void PreChecksTab_ResetPreChecksButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetPreChecksListAndSaveAsXML();
        }
        #endregion
        #region MaskSegments Table event handlers

        /// <summary>
        /// Stores the chosen segment row. It is null when the change only removed items.
        /// </summary>
        private void MigMaskSegmentsTable_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            SelectedMaskSegment = selectedObj as MigMaskSegment;
        }
        #endregion

        #region MaskConditions Table event handlers
        /// <summary>
        /// Stores the chosen condition row. It is null when the change only removed items.
        /// </summary>
        private void MigMaskConditionsTable_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            SelectedMaskCondition = selectedObj as MigMaskCondition;
        }
        #endregion
        #region MigMasks Table event handlers
        /// <summary>
        /// SelectedMigMask is the row MasksTab_DeleteButton_Click acts on.
        /// </summary>
        private void MigMasksTable_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            SelectedMigMask = selectedObj as MigMask;
        }
        #endregion
        #region MaskNextKeys Table event handlers
        /// <summary>
        /// Stores the chosen next-key row. It is null when the change only removed items.
        /// </summary>
        private void MigMaskNextKeysTable_ItemsSelectionChanged(object sender, Integration.Controls.ItemsSelectionChangedEventArgs e)
        {
            if (!(this.DataContext is MainWindowViewModel)) return;

            object selectedObj = null;
            if (e.AddedItems.Count > 0) selectedObj = e.AddedItems[0];

            SelectedMaskNextKey = selectedObj as MigMaskNextKey;
        }
        #endregion

        #region "TableMasks Tab event handlers
        /// <summary>
        /// Adds a MIG_MASKS row for the selected mask, as Add Segment adds a segment.
        /// </summary>
        private void MasksTab_AddMaskButton_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected mask there is no MASK_ID to key the new row on.
            if (this.SelectedMask == null) return;
            MigMask migMask = new MigMask();
            migMask.mask = SelectedMask.MASK_ID;
            migMask.IsNew = true;
            // The row goes into both the full collection and the visible subset. It shows at once
            // and is found again when the mask is reselected.
            ViewModel.MigMaskColl.Add(migMask);
            MigMaskSubsetColl.Add(migMask);
        }

        /// <summary>
        /// A row never saved is dropped; a stored one is marked Deleted for the save.
        /// </summary>
        private void MasksTab_DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedMigMask == null) return;
            // A stored row stays in the subset and the full collection, now carrying Deleted
            // status.
            if (SelectedMigMask.IsNew)
            {
                MigMaskSubsetColl.Remove(SelectedMigMask);
                ViewModel.MigMaskColl.Remove(SelectedMigMask);
            }
            else
            {
                SelectedMigMask.RecordStatus = Integration.Controls.RecordStatus.Deleted;
            }
            // The selection is cleared, so a second click returns early until another row is
            // selected.
            SelectedMigMask = null;
        }

        /// <summary>
        /// Adds a new segment keyed on the selected mask's MASK_ID, marked IsNew, to both the full
        /// and the visible segment collections. It does nothing without a selected mask.
        /// </summary>
        private void MaskSegmentsTab_AddSegmentButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedMask == null) return;
            MigMaskSegment segment = new MigMaskSegment();
            segment.mask = SelectedMask.MASK_ID;
            segment.IsNew = true;
            ViewModel.MigMaskSegmentColl.Add(segment);
            MigMaskSegmentSubsetColl.Add(segment);
        }
        #endregion



        #endregion
    }
}
