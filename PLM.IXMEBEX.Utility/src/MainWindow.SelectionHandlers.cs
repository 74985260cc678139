/*
 * Handles selection changes in the window's tables. Each handler takes the first newly selected
 * row, casts it to the row type it expects and stores it in a per-tab selection member; the member
 * is null when nothing is selected or the row has another type. Where a tab shows a detail table,
 * the handler first clears the matching subset collection. It then refills it from the selected
 * row's own children, or from a view-model collection matched by name, type name or domain,
 * ignoring case. Every handler does nothing while the window's DataContext is not a
 * MainWindowViewModel. The migration profile handlers write rule text straight into text boxes
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Integration.Controls;

using PLM.IXMEBEX.DataStructures.AccessSourceSchema_v15_2;
using PLM.IXMEBEX.DataStructures.Common.SchemaMappings;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Interaction logic for MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {



        #region Custom tab
        /// <summary>
        /// Shows the attribute definitions that belong to the selected logical object. An attribute
        /// is listed only when both its ObjTitle and its LinkTitle equal the selected object's,
        /// ignoring case. For a selected object with ObjTitle "Part" and LinkTitle "Owner", an
        /// attribute with "PART" and "owner" is listed, while one with "Part" and "Maker" is not.
        /// </summary>
        private void CustomTab_SourceLogicalObjectsList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            // This guard is repeated in every handler. Without a MainWindowViewModel as
            // DataContext the handler returns before touching its selection member or subset, so
            // both keep whatever they held before.
            if (this.DataContext is MainWindowViewModel == false)
                return;

            // Only the first added row is used. When the event reports a deselect and no rows were
            // added, selectedItem stays null and the selection member below becomes null.
            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // The subset is cleared before the cast and the null check. A deselect, or a row of
            // another type, therefore leaves the attribute table empty rather than still showing
            // the previous object's attributes.
            CustomTab_LogicalObjectsAttrsListSubsetColl.Clear();


            CustomTab_SelectedLogicalObjectDef = selectedItem as LogicalObjectDef;
            if (CustomTab_SelectedLogicalObjectDef == null)
                return;

            // This is a linear scan over every custom attribute definition. The subset keeps the
            // order of the view-model collection, and every matching entry is added, not just the
            // first.
            foreach (LogicalObjAttrDef attrDefRef in ViewModel.CustomSourceLogicalObjectAttrDefsColl)
            {
                if (string.Compare(attrDefRef.ObjTitle, CustomTab_SelectedLogicalObjectDef.ObjTitle, true) == 0 &&
                    string.Compare(attrDefRef.LinkTitle, CustomTab_SelectedLogicalObjectDef.LinkTitle, true) == 0)
                {
                    CustomTab_LogicalObjectsAttrsListSubsetColl.Add(attrDefRef);
                }
            }
        }

        /// <summary>
        /// Fills the table subset with every entry in TcTablesColl whose TypeName equals the
        /// selected table info's TypeName, ignoring case. Several entries can match.
        /// </summary>
        private void TcTablesInfoTab_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // The subset is cleared first, so after a deselect the detail table is empty instead
            // of stale.
            TcTablesTab_SubsetColl.Clear();


            // The cast yields null for a deselect or for a row that is not a TCTablesInfo. In both
            // cases the handler returns with the subset already empty.
            TCTablesTab_SelectedTable = selectedItem as TCTablesInfo;
            if (TCTablesTab_SelectedTable == null)
                return;

            foreach (TCTables tcTableRef in ViewModel.TcTablesColl)
            {
                // There is no break in this loop, unlike the list and table lookups further down.
                // If TcTablesColl holds three rows with the selected TypeName, the subset holds
                // all three.
                if (string.Compare(tcTableRef.TypeName, TCTablesTab_SelectedTable.TypeName, true) == 0)
                {
                    TcTablesTab_SubsetColl.Add(tcTableRef);
                }
            }
        }

        /// <summary>
        /// Fills two detail tables for the selected custom source list. One gets the list's own
        /// values. The other gets the values of the standard source list with the same TypeName,
        /// ignoring case.
        /// </summary>
        private void CustomTab_AvailableCustomSourceListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // Both subsets are cleared together. A selection with no standard counterpart then
            // shows an empty standard table instead of the previous list's standard values.
            CustomTab_AvailableCustomSourceListValuesSubsetColl.Clear();
            CustomTab_AvailableStandardSourceListValuesSubsetColl.Clear();


            CustomTab_SelectedAvailableSourceList = selectedItem as SourceList;
            if (CustomTab_SelectedAvailableSourceList == null)
                return;

            // The custom values are copied in their stored order, whether or not a standard
            // counterpart exists.
            foreach (SourceListValue sourceListValueRef in CustomTab_SelectedAvailableSourceList.Values)
            {
                CustomTab_AvailableCustomSourceListValuesSubsetColl.Add(sourceListValueRef);
            }
            // Because of the break, only the first standard list whose TypeName matches is used.
            // If no standard list matches, the standard subset stays empty while the custom subset
            // is still filled.
            foreach (SourceList sourceListRef in ViewModel.StandardSourceListColl)
            {
                if (string.Compare(sourceListRef.TypeName, CustomTab_SelectedAvailableSourceList.TypeName, true) == 0)
                {
                    foreach (SourceListValue sourceListValueRef in sourceListRef.Values)
                    {
                        CustomTab_AvailableStandardSourceListValuesSubsetColl.Add(sourceListValueRef);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Works like the source-list handler above, but for target lists. The standard counterpart
        /// is found by Domain rather than by TypeName.
        /// </summary>
        private void CustomTab_AvailableCustomTargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_AvailableCustomTargetListValuesSubsetColl.Clear();
            CustomTab_AvailableStandardTargetListValuesSubsetColl.Clear();


            CustomTab_SelectedAvailableTargetList = selectedItem as TargetList;
            if (CustomTab_SelectedAvailableTargetList == null)
                return;

            foreach (TargetListValue targetListValueRef in CustomTab_SelectedAvailableTargetList.Values)
            {
                CustomTab_AvailableCustomTargetListValuesSubsetColl.Add(targetListValueRef);
            }
            // The first standard target list with a matching Domain wins. Later lists with the
            // same Domain are never read because of the break.
            foreach (TargetList targetListRef in ViewModel.StandardTargetListColl)
            {
                if (string.Compare(targetListRef.Domain, CustomTab_SelectedAvailableTargetList.Domain, true) == 0)
                {
                    foreach (TargetListValue targetListValueRef in targetListRef.Values)
                    {
                        CustomTab_AvailableStandardTargetListValuesSubsetColl.Add(targetListValueRef);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the selected newly added source list's values into its detail table. No lookup in
        /// any standard collection is made here.
        /// </summary>
        private void CustomTab_NewlyAddedCustomSourceListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_NewlyAddedCustomSourceListValuesSubsetColl.Clear();


            // A deselect or a non-SourceList row leaves the subset empty after the Clear above.
            CustomTab_SelectedNewlyAddedSourceList = selectedItem as SourceList;
            if (CustomTab_SelectedNewlyAddedSourceList == null)
                return;

            foreach (SourceListValue sourceListValueRef in CustomTab_SelectedNewlyAddedSourceList.Values)
            {
                CustomTab_NewlyAddedCustomSourceListValuesSubsetColl.Add(sourceListValueRef);
            }
        }

        /// <summary>
        /// Copies the values of the selected newly added target list into its detail table, with no
        /// standard lookup and no filtering.
        /// </summary>
        private void CustomTab_NewlyAddedCustomTargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_NewlyAddedCustomTargetListValuesSubsetColl.Clear();


            CustomTab_SelectedNewlyAddedTargetList = selectedItem as TargetList;
            if (CustomTab_SelectedNewlyAddedTargetList == null)
                return;

            foreach (TargetListValue targetListValueRef in CustomTab_SelectedNewlyAddedTargetList.Values)
            {
                CustomTab_NewlyAddedCustomTargetListValuesSubsetColl.Add(targetListValueRef);
            }
        }

        /// <summary>
        /// Copies the values of the selected missing source list into its detail table. The list
        /// itself is the only data read.
        /// </summary>
        private void CustomTab_MissingSourceListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_MissingSourceListValuesSubsetColl.Clear();


            CustomTab_SelectedMissingSourceList = selectedItem as SourceList;
            if (CustomTab_SelectedMissingSourceList == null)
                return;

            foreach (SourceListValue sourceListValueRef in CustomTab_SelectedMissingSourceList.Values)
            {
                CustomTab_MissingSourceListValuesSubsetColl.Add(sourceListValueRef);
            }
        }

        /// <summary>
        /// Copies the values of the selected missing target list into its detail table. The list
        /// itself is the only data read.
        /// </summary>
        private void CustomTab_MissingTargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_MissingTargetListValuesSubsetColl.Clear();


            CustomTab_SelectedMissingTargetList = selectedItem as TargetList;
            if (CustomTab_SelectedMissingTargetList == null)
                return;

            foreach (TargetListValue targetListValueRef in CustomTab_SelectedMissingTargetList.Values)
            {
                CustomTab_MissingTargetListValuesSubsetColl.Add(targetListValueRef);
            }
        }

        /// <summary>
        /// This is the table version of the available-list handlers. The detail tables get the
        /// selected custom source table's fields, and the fields of the first standard source table
        /// with the same Name, ignoring case.
        /// </summary>
        private void CustomTab_AvailableCustomSourceTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // Both field subsets are cleared up front so neither can show fields of an earlier
            // table.
            CustomTab_AvailableCustomSourceTableFieldsSubsetColl.Clear();
            CustomTab_AvailableStandardSourceTableFieldsSubsetColl.Clear();


            CustomTab_SelectedAvailableSourceTable = selectedItem as SourceTable;
            if (CustomTab_SelectedAvailableSourceTable == null)
                return;

            foreach (SourceField sourceFieldRef in CustomTab_SelectedAvailableSourceTable.Fields)
            {
                CustomTab_AvailableCustomSourceTableFieldsSubsetColl.Add(sourceFieldRef);
            }
            // The match is on Name. Because of the break, a second standard table with the same
            // Name is ignored, and with no match the standard field table stays empty.
            foreach (SourceTable sourceTableRef in ViewModel.StandardSourceTablesColl)
            {
                if (string.Compare(sourceTableRef.Name, CustomTab_SelectedAvailableSourceTable.Name, true) == 0)
                {
                    foreach (SourceField sourceFieldRef in sourceTableRef.Fields)
                    {
                        CustomTab_AvailableStandardSourceTableFieldsSubsetColl.Add(sourceFieldRef);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Same flow as the source-table handler, for target tables. The custom fields are copied
        /// directly, and the standard fields come from the first TargetTable in
        /// StandardTargetTablesColl with an equal Name, ignoring case.
        /// </summary>
        private void CustomTab_AvailableCustomTargetTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_AvailableCustomTargetTableFieldsSubsetColl.Clear();
            CustomTab_AvailableStandardTargetTableFieldsSubsetColl.Clear();


            CustomTab_SelectedAvailableTargetTable = selectedItem as TargetTable;
            if (CustomTab_SelectedAvailableTargetTable == null)
                return;

            foreach (TargetField targetFieldRef in CustomTab_SelectedAvailableTargetTable.Fields)
            {
                CustomTab_AvailableCustomTargetTableFieldsSubsetColl.Add(targetFieldRef);
            }
            foreach (TargetTable targetTableRef in ViewModel.StandardTargetTablesColl)
            {
                if (string.Compare(targetTableRef.Name, CustomTab_SelectedAvailableTargetTable.Name, true) == 0)
                {
                    foreach (TargetField targetFieldRef in targetTableRef.Fields)
                    {
                        CustomTab_AvailableStandardTargetTableFieldsSubsetColl.Add(targetFieldRef);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the fields of the selected newly added source table into its detail table.
        /// </summary>
        private void CustomTab_NewlyAddedCustomSourceTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_NewlyAddedCustomSourceTableFieldsSubsetColl.Clear();


            CustomTab_SelectedNewlyAddedSourceTable = selectedItem as SourceTable;
            if (CustomTab_SelectedNewlyAddedSourceTable == null)
                return;

            foreach (SourceField sourceFieldRef in CustomTab_SelectedNewlyAddedSourceTable.Fields)
            {
                CustomTab_NewlyAddedCustomSourceTableFieldsSubsetColl.Add(sourceFieldRef);
            }
        }

        /// <summary>
        /// Copies the fields of the selected newly added target table into its detail table.
        /// </summary>
        private void CustomTab_NewlyAddedCustomTargetTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_NewlyAddedCustomTargetTableFieldsSubsetColl.Clear();


            CustomTab_SelectedNewlyAddedTargetTable = selectedItem as TargetTable;
            if (CustomTab_SelectedNewlyAddedTargetTable == null)
                return;

            foreach (TargetField targetFieldRef in CustomTab_SelectedNewlyAddedTargetTable.Fields)
            {
                CustomTab_NewlyAddedCustomTargetTableFieldsSubsetColl.Add(targetFieldRef);
            }
        }

        /// <summary>
        /// Copies the fields of the selected missing source table into its detail table.
        /// </summary>
        private void CustomTab_MissingSourceTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_MissingSourceTableFieldsSubsetColl.Clear();


            CustomTab_SelectedMissingSourceTable = selectedItem as SourceTable;
            if (CustomTab_SelectedMissingSourceTable == null)
                return;

            foreach (SourceField sourceFieldRef in CustomTab_SelectedMissingSourceTable.Fields)
            {
                CustomTab_MissingSourceTableFieldsSubsetColl.Add(sourceFieldRef);
            }
        }

        /// <summary>
        /// Copies the fields of the selected missing target table into its detail table.
        /// </summary>
        private void CustomTab_MissingTargetTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_MissingTargetTableFieldsSubsetColl.Clear();


            CustomTab_SelectedMissingTargetTable = selectedItem as TargetTable;
            if (CustomTab_SelectedMissingTargetTable == null)
                return;

            foreach (TargetField targetFieldRef in CustomTab_SelectedMissingTargetTable.Fields)
            {
                CustomTab_MissingTargetTableFieldsSubsetColl.Add(targetFieldRef);
            }
        }

        /// <summary>
        /// Lists the selected target list's values, keeping only those whose own Domain equals the
        /// list's Domain, ignoring case. For a list with Domain "Units" that holds values with
        /// domains "units" and "Sizes", only the "units" value appears.
        /// </summary>
        private void CustomTab_TargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_TargetListValuesSubsetColl.Clear();


            CustomTab_SelectedTargetList = selectedItem as TargetList;
            if (CustomTab_SelectedTargetList == null)
                return;

            foreach (TargetListValue targetListValueRef in CustomTab_SelectedTargetList.Values)
            {
                if (string.Compare(targetListValueRef.Domain, CustomTab_SelectedTargetList.Domain, true) == 0)
                {
                    CustomTab_TargetListValuesSubsetColl.Add(targetListValueRef);
                }
            }
        }

        /// <summary>
        /// Copies every field of the selected target table into the field detail table, with no
        /// filter.
        /// </summary>
        private void CustomTab_TargetTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            CustomTab_TargetTableFieldsSubsetColl.Clear();


            CustomTab_SelectedTargetTable = selectedItem as TargetTable;
            if (CustomTab_SelectedTargetTable == null)
                return;

            foreach (TargetField targetFieldRef in CustomTab_SelectedTargetTable.Fields)
            {
                CustomTab_TargetTableFieldsSubsetColl.Add(targetFieldRef);
            }
        }
        #endregion

        #region List type mapping
        /// <summary>
        /// Only records the selected source list type; there is no detail table to refresh. The
        /// member is null after a deselect or when the row is not a SourceList.
        /// </summary>
        private void CustomListTypesMappingTab_SourceListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomListTypesMappingTab_SelectedSourceListType = selectedItem as SourceList;
        }

        /// <summary>
        /// Only records the selected target list type. The member is null after a deselect or when
        /// the row is not a TargetList.
        /// </summary>
        private void CustomListTypesMappingTab_TargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomListTypesMappingTab_SelectedTargetListType = selectedItem as TargetList;
        }

        /// <summary>
        /// Only records the selected list-type mapping. A deselect or a non-ListMapping row sets
        /// the member to null.
        /// </summary>
        private void CustomListTypesMappingTab_ListTypesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomListTypesMappingTab_SelectedListTypesMapping = selectedItem as ListMapping;
        }
        #endregion



        #region List value mapping
        /// <summary>
        /// Fills the value-mapping table from the selected mapping's ValueMappingsList. It fills
        /// the target-value table from the custom target list whose Domain matches the mapping's
        /// Domain.
        /// </summary>
        private void CustomListValuesMappingTab_ListMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // Both subsets are cleared before the null check, so a deselect empties both tables.
            CustomListValuesMappingTab_ListValueMappingSubsetColl.Clear();
            CustomListValuesMappingTab_TargetListValuesSubsetColl.Clear();


            CustomListValuesMappingTab_SelectedListMapping = selectedItem as ListMapping;
            if (CustomListValuesMappingTab_SelectedListMapping == null)
                return;

            // Value mappings are copied as stored on the mapping, with no filter.
            foreach (ListValueMapping valueMappingRef in CustomListValuesMappingTab_SelectedListMapping.ValueMappingsList)
            {
                CustomListValuesMappingTab_ListValueMappingSubsetColl.Add(valueMappingRef);
            }

            // The Domain test trims both sides and ignores case. A mapping Domain of " Color "
            // therefore matches a list Domain of "color".
            string selectedTargetListMappingDomain = CustomListValuesMappingTab_SelectedListMapping.Domain;
            foreach (TargetList targetListRef in ViewModel.CustomTargetListColl)
            {
                if (string.Compare(targetListRef.Domain.Trim(), selectedTargetListMappingDomain.Trim(), true) == 0)
                {
                    // Inside the matched list, values are filtered again by their own Domain with
                    // the same trimmed, case-insensitive test. A value whose Domain differs from
                    // the mapping's is left out even though it sits in the matched list.
                    foreach (TargetListValue targetListValueRef in targetListRef.Values)
                    {
                        if (string.Compare(targetListValueRef.Domain.Trim(), selectedTargetListMappingDomain.Trim(), true) == 0)
                        {
                            CustomListValuesMappingTab_TargetListValuesSubsetColl.Add(targetListValueRef);
                        }
                    }
                    // Only the first custom target list with a matching Domain supplies values.
                    break;
                }
            }
        }

        /// <summary>
        /// Records the selected value mapping, or null after a deselect or for a
        /// non-ListValueMapping row.
        /// </summary>
        private void CustomListValuesMappingTab_SourceListValuesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomListValuesMappingTab_SelectedListValueMapping = selectedItem as ListValueMapping;
        }

        /// <summary>
        /// Records the selected target list value, or null after a deselect or for a
        /// non-TargetListValue row.
        /// </summary>
        private void CustomListValuesMappingTab_TargetListValues_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomListValuesMappingTab_SelectedTargetListValue = selectedItem as TargetListValue;
        }
        #endregion



        #region Table mapping
        /// <summary>
        /// Records the selected table mapping and makes it the DataContext of the comments box.
        /// </summary>
        private void CustomTablesMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomTablesMapping_SelectedProvTableMapping = selectedItem as ProvTableMapping;
            // Bindings inside the comments box then resolve against the selected mapping. After a
            // deselect this DataContext is set to null, so those bindings no longer point at the
            // previous mapping.
            CustomTablesMappingTab_CommentsTextBox.DataContext = CustomTablesMapping_SelectedProvTableMapping;
        }

        /// <summary>
        /// Records the selected source table, or null after a deselect or when the row is not a
        /// SourceTable.
        /// </summary>
        private void CustomTablesMappingTab_SourceTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            CustomTablesMapping_SelectedSourceTable = selectedItem as SourceTable;
        }
        #endregion



        #region Standard tab
        /// <summary>
        /// Same Domain filter as the custom tab's target-list handler. Only values whose Domain
        /// equals the selected list's Domain, ignoring case, reach the standard detail table.
        /// </summary>
        private void StandardTab_TargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // Cleared first so a deselect leaves the value table empty.
            StandardTab_TargetListValuesSubsetColl.Clear();


            StandardTab_SelectedTargetList = selectedItem as TargetList;
            if (StandardTab_SelectedTargetList == null)
                return;

            foreach (TargetListValue targetListValueRef in StandardTab_SelectedTargetList.Values)
            {
                if (string.Compare(targetListValueRef.Domain, StandardTab_SelectedTargetList.Domain, true) == 0)
                {
                    StandardTab_TargetListValuesSubsetColl.Add(targetListValueRef);
                }
            }
        }

        /// <summary>
        /// Copies every field of the selected standard target table into the field detail table.
        /// </summary>
        private void StandardTab_TargetTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            StandardTab_TargetTableFieldsSubsetColl.Clear();


            StandardTab_SelectedTargetTable = selectedItem as TargetTable;
            if (StandardTab_SelectedTargetTable == null)
                return;

            foreach (TargetField targetFieldRef in StandardTab_SelectedTargetTable.Fields)
            {
                StandardTab_TargetTableFieldsSubsetColl.Add(targetFieldRef);
            }
        }
        #endregion

        #region Standard list types mapping
        /// <summary>
        /// Only records the selected source list type for the standard mapping tab.
        /// </summary>
        private void StandardListTypesMappingTab_SourceListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardListTypesMappingTab_SelectedSourceListType = selectedItem as SourceList;
        }

        /// <summary>
        /// Only records the selected target list type for the standard mapping tab. A deselect or a
        /// non-TargetList row sets it to null.
        /// </summary>
        private void StandardListTypesMappingTab_TargetListTypes_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            StandardListTypesMappingTab_SelectedTargetListType = selectedItem as TargetList;
        }

        /// <summary>
        /// Only records the selected list-type mapping for the standard mapping tab.
        /// </summary>
        private void StandardListTypesMappingTab_ListTypesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardListTypesMappingTab_SelectedListTypesMapping = selectedItem as ListMapping;
        }
        #endregion

        #region Standard list value mapping
        /// <summary>
        /// Differs from the custom list-value handler. The target values come from the mapping's
        /// own TargetList reference instead of a Domain search, and they are not filtered by
        /// Domain.
        /// </summary>
        private void StandardListValuesMappingTab_ListMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            StandardListValuesMappingTab_ListValueMappingSubsetColl.Clear();
            StandardListValuesMappingTab_TargetListValuesSubsetColl.Clear();


            StandardListValuesMappingTab_SelectedListMapping = selectedItem as ListMapping;
            if (StandardListValuesMappingTab_SelectedListMapping == null)
                return;

            // The TargetList reference is read once, before the value mappings are copied.
            TargetList selectedTargetList = StandardListValuesMappingTab_SelectedListMapping.TargetList;
            foreach (ListValueMapping valueMappingRef in StandardListValuesMappingTab_SelectedListMapping.ValueMappingsList)
            {
                StandardListValuesMappingTab_ListValueMappingSubsetColl.Add(valueMappingRef);
            }
            // A mapping without a TargetList still shows its value mappings; only the target-value
            // table stays empty.
            if (selectedTargetList != null)
            {
                foreach (TargetListValue targetListValueRef in selectedTargetList.Values)
                {
                    StandardListValuesMappingTab_TargetListValuesSubsetColl.Add(targetListValueRef);
                }
            }
        }

        /// <summary>
        /// Records the selected value mapping on the standard tab, or null after a deselect.
        /// </summary>
        private void StandardListValuesMappingTab_SourceListValuesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardListValuesMappingTab_SelectedListValueMapping = selectedItem as ListValueMapping;
        }

        /// <summary>
        /// Records the selected target list value on the standard tab, or null after a deselect.
        /// </summary>
        private void StandardListValuesMappingTab_TargetListValues_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardListValuesMappingTab_SelectedTargetListValue = selectedItem as TargetListValue;
        }
        #endregion

        #region Standard tables mapping
        /// <summary>
        /// Records the selected standard table mapping and hands it to the comments box, mirroring
        /// the custom table-mapping handler.
        /// </summary>
        private void StandardTablesMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardTablesMapping_SelectedProvTableMapping = selectedItem as ProvTableMapping;
            // Rebinds the comments box to the new selection, which is null after a deselect.
            StandardTablesMappingTab_CommentsTextBox.DataContext = StandardTablesMapping_SelectedProvTableMapping;
        }

        /// <summary>
        /// Records the selected standard source table, or null after a deselect or a
        /// non-SourceTable row.
        /// </summary>
        private void StandardTablesMappingTab_SourceTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardTablesMapping_SelectedSourceTable = selectedItem as SourceTable;
        }
        #endregion



        #region Standard fields mapping
        /// <summary>
        /// Fills the field-mapping table from the selected table mapping's FieldsMapping. It fills
        /// the source-field table from that mapping's SourceBaseTable.
        /// </summary>
        private void StandardFieldsMappingTab_ProvTablesMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // Both subsets are cleared up front. There is no early return afterwards, so each
            // block below checks for null on its own.
            StandardFieldsMappingTab_ProvFieldsMappingSubsetColl.Clear();
            StandardFieldsMappingTab_SourceTableFieldsSubsetColl.Clear();


            StandardFieldsMappingTab_SelectedProvTableMapping = selectedItem as ProvTableMapping;
            // With no mapping selected, this block is skipped and the field-mapping table stays
            // empty.
            if (StandardFieldsMappingTab_SelectedProvTableMapping != null)
            {
                foreach (ProvFieldMapping provFieldMapRef in StandardFieldsMappingTab_SelectedProvTableMapping.FieldsMapping)
                {
                    StandardFieldsMappingTab_ProvFieldsMappingSubsetColl.Add(provFieldMapRef);
                }
            }

            // The null-conditional read yields null both when no mapping is selected and when the
            // mapping has no SourceBaseTable. Either way the source-field table stays empty.
            SourceTable sourceTable = StandardFieldsMappingTab_SelectedProvTableMapping?.SourceBaseTable;
            if (sourceTable != null)
            {
                foreach (SourceField sourceFieldRef in sourceTable.Fields)
                {
                    StandardFieldsMappingTab_SourceTableFieldsSubsetColl.Add(sourceFieldRef);
                }
            }
        }

        /// <summary>
        /// Records the selected field mapping, or null after a deselect or a non-ProvFieldMapping
        /// row.
        /// </summary>
        private void StandardFieldsMappingTab_ProvFieldsMapping_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            StandardFieldsMappingTab_SelectedProvFieldMapping = selectedItem as ProvFieldMapping;
        }

        /// <summary>
        /// Records the selected source field, or null after a deselect or a non-SourceField row.
        /// </summary>
        private void StandardFieldsMappingTab_SourceFieldsList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            StandardFieldsMappingTab_SelectedSourceField = selectedItem as SourceField;
        }
        #endregion



        #region IXMEBEX Migration Profile
        /// <summary>
        /// Loads the migration rule text and field rules for the selected IXMEBEX table. All lookups
        /// match the table name ignoring case.
        /// </summary>
        private void MigProfileTab_IXMEBEXLnTablesList_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];


            // Null after a deselect or for a row that is not an IxmebexLnTable. In that case every
            // lookup below is skipped.
            MigProfileTab_Selected_IxmebexLnTable = selectedItem as IxmebexLnTable;

            // All text starts empty. A deselect, or a table with no matching map or rules,
            // therefore blanks the text boxes instead of leaving the previous table's text.
            string prtx = "";
            string variables  = "";
            string sourceTables  = "";
            string selectXXXquery = "";
            string selectDXquery = "";
            string selectSXquery = "";
            string body = "";


            // Cleared before the null check, so the field-rule table is empty whenever no table is
            // selected.
            MigProfileTab_IxmebexLnFieldMappingRulesSubsetColl.Clear();


            if (MigProfileTab_Selected_IxmebexLnTable != null)
            {
                // The first table map whose LnTable matches supplies the preconditions, variables
                // and source tables. Because of the break, later maps with the same LnTable are
                // ignored.
                foreach (IxmebexTableMap tableMapRef in ViewModel.IXMEBEXTablesManager.IxmebexTableMapColl)
                {
                    if(string.Compare(tableMapRef.LnTable, MigProfileTab_Selected_IxmebexLnTable.Table, ignoreCase: true) == 0)
                    {
                        prtx = tableMapRef.Prtx;
                        variables = tableMapRef.Variables;
                        sourceTables = tableMapRef.SourceTables;
                        break;
                    }
                }

                // There is no break here. When several rules for the table share an Icod, the last
                // one read overwrites the earlier ones. Icod is compared ignoring case, and a rule
                // whose Icod matches none of the three codes is skipped.
                foreach (IxmebexTableMapRule tableMapRuleRef in ViewModel.IXMEBEXTablesManager.IxmebexTableMapRuleColl)
                {
                    if (string.Compare(tableMapRuleRef.LnTable, MigProfileTab_Selected_IxmebexLnTable.Table, ignoreCase: true) == 0)
                    {
                        if(string.Compare(tableMapRuleRef.Icod, "D", ignoreCase: true)==0)
                            selectDXquery = tableMapRuleRef.Query;
                        else if (string.Compare(tableMapRuleRef.Icod, "S", ignoreCase: true) == 0)
                            selectSXquery = tableMapRuleRef.Query;
                        else if (string.Compare(tableMapRuleRef.Icod, "X", ignoreCase: true) == 0)
                            selectXXXquery = tableMapRuleRef.Query;
                    }
                }

                // Every field rule for the table is kept, in collection order.
                foreach (IxmebexFieldMapRule fieldMapRuleRef in ViewModel.IXMEBEXTablesManager.IxmebexFieldMapRuleColl)
                {
                    if (string.Compare(fieldMapRuleRef.LnTable, MigProfileTab_Selected_IxmebexLnTable.Table, ignoreCase: true) == 0)
                    {
                        MigProfileTab_IxmebexLnFieldMappingRulesSubsetColl.Add(fieldMapRuleRef);
                    }
                }
            }

            // The body is built only when an "S" query exists. With S query "q1" and D query "q2",
            // the body is "q1", a newline, "selectdo", a newline, "q2", a newline and "endselect".
            // An empty D query still yields the wrapper lines.
            if (!String.IsNullOrEmpty(selectSXquery))
            {
                body = selectSXquery + "\nselectdo\n" + selectDXquery + "\nendselect";
            }

            // The text boxes are written on every call, including after a deselect, when they
            // receive the empty defaults.
            MigProfileTab_Preconditions_TextBox.Text = prtx;
            MigProfileTab_Variables_TextBox.Text = variables;
            MigProfileTab_SourceTables_TextBox.Text = sourceTables;
            MigProfileTab_Body_TextBox.Text = body;
        }

        /// <summary>
        /// Shows the functions of the selected library. A deselect or a row that is not a
        /// IxmebexLibrary clears the box.
        /// </summary>
        private void MigProfileTab_Libraries_Table_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel == false)
                return;

            object selectedItem = null;
            if (e.AddedItems.Count > 0)
                selectedItem = e.AddedItems[0];

            // The cast yields null for a deselect or a non-IxmebexLibrary row, and the empty
            // default then stays in place.
            var selectedLibrary = selectedItem as IxmebexLibrary;
            string libraryFunctions = "";
            if (selectedLibrary != null)
                libraryFunctions = selectedLibrary.Functions;

            // The text box is assigned on every call, so a previous library's functions never stay
            // visible.
            LibrariesFunctions_textBox.Text = libraryFunctions;
        }
        #endregion
    }
}
