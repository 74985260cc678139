using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net.NetworkInformation;
using System.Windows.Markup;
using Integration.Controls;


namespace PLM.IXMEBEX.Utility { 
	/// <summary>
	/// MainWindow
	/// </summary>
	public partial class MainWindow : Window {

		#region >>>>>>>>>>>>>>>>>>>>>>  MASK Table <<<<<<<<<<<<<<<<<<<<<<<<<<<< 	
		//---------------   MASK Segments Tab  -----------------------------------------------------
		private void MaskSegmentsTab_DeleteSegmentButton_Click(object sender, RoutedEventArgs e) {
			// trebuie sa se stearga in grid datele aferente segmentului MASK
			if (SelectedMaskSegment == null)
				return;
			
			// A row that was never saved has nothing to delete in the store, so it is dropped from
			// both the visible subset and the full view-model collection; stored rows stay in
			// place and are only flagged Deleted so the save step can remove them.
			if (SelectedMaskSegment.RecordStatus == RecordStatus.New) {
				MigMaskSegmentSubsetColl.Remove(SelectedMaskSegment);
				ViewModel.MigMaskSegmentColl.Remove(SelectedMaskSegment);
			} else {
				// The row stays in both collections after this; code that lists or counts segments
				// has to skip rows whose status is Deleted.
				SelectedMaskSegment.RecordStatus = RecordStatus.Deleted;
			}
			
			// Clearing the selection stops a second click from deleting the same row again or
			// flagging a row that was already removed.
			SelectedMaskSegment = null;
		}
		//---------------   MASK Conditions Tab  ---------------------------------------------------
		/// <summary>
		/// Adds a new MASK Condition 
		/// </summary>
		private void MaskConditionsTab_AddConditionButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedMask == null)
				return;

			// New conditions are marked with IsNew rather than RecordStatus, unlike the
			// security-rule conditions further down.
			MigMaskCondition mmc = new MigMaskCondition();
			mmc.mask  = SelectedMask.MASK_ID;
			mmc.IsNew = true;

			// The condition is added to the full collection and to the subset for the selected
			// mask, so the grid shows it immediately and a save still finds it.
			ViewModel.MigMaskConditionColl.Add(mmc);
			MigMaskConditionSubsetColl.Add(mmc);
		}
		/// <summary>
		/// Deletes the MASK Condition
		/// </summary>
		private void MaskConditionsTab_DeleteConditionButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedMaskCondition == null)
				return;
			
			// Removing it from the subset first takes it off the grid; removing it from the full
			// collection keeps a never-saved row from being written.
			if (SelectedMaskCondition.RecordStatus == RecordStatus.New) {
				MigMaskConditionSubsetColl.Remove(SelectedMaskCondition);
				ViewModel.MigMaskConditionColl.Remove(SelectedMaskCondition);
			} else {
				SelectedMaskCondition.RecordStatus = RecordStatus.Deleted;
			}
			SelectedMaskCondition = null;
		}
		//---------------   MASK NextKeys Tab  -----------------------------------------------------
		private void MaskNextKeysTab_AddNextKeyButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedMask == null)
				return;

			MigMask migMask = null;
			// The next key takes clas and keyn from the MigMask whose mask matches the selected
			// MASK_ID, compared without regard to case, so "abc" matches "ABC".
			foreach (MigMask m in ViewModel.MigMaskColl) {
				if (string.Compare(m.mask, SelectedMask.MASK_ID, true) == 0) {
					migMask = m;
					break;
				}
			}

			// With no MigMask for the selected MASK_ID there is no clas and keyn to take.
			if (migMask == null)
				return;

			MigMaskNextKey nextKey = new MigMaskNextKey();
			nextKey.mask  = migMask.mask;
			nextKey.clas  = migMask.clas;
			nextKey.keyn  = migMask.keyn;
			nextKey.IsNew = true;

			ViewModel.MigMaskNextKeyColl.Add(nextKey);
			MigMaskNextKeySubsetColl.Add(nextKey);
		}

		private void MaskNextKeysTab_DeleteNextKeyButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedMaskNextKey == null)
				return;
			
			// Same pattern as for segments: unsaved rows are removed from both collections, stored
			// rows are only flagged.
			if (SelectedMaskNextKey.RecordStatus == RecordStatus.New) {
				MigMaskNextKeySubsetColl.Remove(SelectedMaskNextKey);
				ViewModel.MigMaskNextKeyColl.Remove(SelectedMaskNextKey);
			} else {
				SelectedMaskNextKey.RecordStatus = RecordStatus.Deleted;
			}
			SelectedMaskNextKey = null;
		}
		#endregion >>>>>>>>>>>>>>>>>>>>>>  MASK Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<


		
        #region >>>>>>>>>>>>>>>>>>>>>>  MIG_SYNC_RULES Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<        
		/// <summary>
		/// Selected MigSyncRules has changed 
		/// </summary>
		private void MigSyncRulesTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e) {
			// Selection events can fire before the view model is bound as DataContext; the handler
			// does nothing until then.
			if (!(DataContext is MainWindowViewModel))
				return;

			object rec = null;
			// Only the first newly selected item is used; an empty AddedItems leaves rec null,
			// which clears the selection.
			if (e.AddedItems.Count > 0) {
				rec = e.AddedItems[0];
			}

			// save reference to selected record 
			SelectedMigSyncRule = rec as MigSyncRules;
		}
		/// <summary>
		/// Adds a new MigSynRule
		/// </summary>
		/// <remarks>
		/// Add the new record to the mif_sync_rules list displayed in the master table.
		/// </remarks>
		private void SyncRulesTab_AddSyncRuleButton_Click(object sender, RoutedEventArgs e) {
			// add a new sync rule.
			MigSyncRules syncRule = new MigSyncRules();
			// "-1" marks a sync rule that has not been stored yet; RecordStatus New is what the
			// delete handler checks.
			syncRule.ZZID = "-1";
			syncRule.RecordStatus = RecordStatus.New;

			// Sync rules have no per-parent subset, so only the full collection is updated.
			ViewModel.MigSyncRulesColl.Add(syncRule);
		}
		/// <summary>
		/// Deletes a MigSyncRules
		/// </summary>
		private void SyncRulesTab_DeleteSyncRuleButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedMigSyncRule == null)
				return;

			if (SelectedMigSyncRule.RecordStatus == RecordStatus.New) {
				ViewModel.MigSyncRulesColl.Remove(SelectedMigSyncRule);
			} else {
				SelectedMigSyncRule.RecordStatus = RecordStatus.Deleted ;
			}
			SelectedMigSyncRule = null;
		}
		#endregion >>>>>>>>>>>>>>>>>>>>>>  MIG_SYNC_RULES Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<
		

		#region >>>>>>>>>>>>>>>>>>>>>>  MIG_SEC_RULES Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<
		/// <summary>
		/// Selected MigSecurityRule row has changed 
		/// </summary>
		private void SecurityRulesTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e) {
			if (!(DataContext is MainWindowViewModel))
				return;

			// User selected one Security Rule therefore the associated conditions list gets updated to 
			// only contain the associated conditions.
			object rec = null;
			if (e.AddedItems.Count > 0) {
				rec = e.AddedItems[0];
			}

			// save reference to selected record 
			SelectedSecRule = rec as MigSecurityRule;
			
			// The subset is rebuilt from the full collection each time a rule is selected;
			// conditions whose RULE_ID matches, ignoring case, are shown. With no rule selected,
			// the subset and the query text box stay empty.
			MigSecRulesConditionSubsetColl.Clear();
			SecRulesDBQueryTextBox.Text = string.Empty;

		    if (SelectedSecRule==null)
		       return;

			// update the MigSecurityRuleCondition list with the rec.RULE_ID contidions
			string ruleId = SelectedSecRule.RULE_ID;

			SecRulesDBQueryTextBox.Text = SelectedSecRule.DB_QUERY;

			// Rows flagged Deleted keep their RULE_ID, so they are added to the subset again and
			// still appear.
			foreach(MigSecurityRuleCondition condition in ViewModel.MigSecRulesConditionColl) {
				if (string.Compare(condition.RULE_ID, ruleId, true)==0) {
					MigSecRulesConditionSubsetColl.Add(condition);
				}
			}
		}
		
		/// <summary>
		/// Selected MigSecurityRuleCondition row has changed 
		/// </summary>
		private void SecurityRulesConditionsTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e) {
			if (!(DataContext is MainWindowViewModel))
				return;

			object rec = null;
			if (e.AddedItems.Count > 0) {
				rec = e.AddedItems[0];
			}

			// save reference to selected record 
			SelectedSecurityRuleCondition = rec as MigSecurityRuleCondition;
		}
		/// <summary>
		/// Adds a new MigSecurityRuleCondition 
		/// </summary>
		private void SecurityRulesTab_AddConditionButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedSecRule == null)
				return;

			MigSecurityRuleCondition condition = new MigSecurityRuleCondition();
			// The condition inherits the selected rule's RULE_ID so it is shown again when that
			// rule is selected later.
			condition.RULE_ID       = SelectedSecRule.RULE_ID;
			condition.RecordStatus  = RecordStatus.New;

			// Added to both collections, in the same order as for mask conditions.
			ViewModel.MigSecRulesConditionColl.Add(condition);
			MigSecRulesConditionSubsetColl.Add(condition);
		}
		/// <summary>
		/// Deletes a MigSecurityRuleCondition
		/// </summary>
		private void SecurityRulesTab_DeleteConditionButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedSecurityRuleCondition == null)
				return;

			if (SelectedSecurityRuleCondition.RecordStatus == RecordStatus.New) {
				MigSecRulesConditionSubsetColl.Remove(SelectedSecurityRuleCondition);
				ViewModel.MigSecRulesConditionColl.Remove(SelectedSecurityRuleCondition);
			} else {
				SelectedSecurityRuleCondition.RecordStatus = RecordStatus.Deleted;
			}
			SelectedSecurityRuleCondition = null;
		}
		#endregion >>>>>>>>>>>>>>>>>>>>>>  MIG_SEC_RULES Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<
		
		
		
		#region >>>>>>>>>>>>>>>>>>>>>>  MAP_INFO_PROJECTS Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<
		private void MasksProjectsTab_AddProjectButton_Click(object sender, RoutedEventArgs e) {
		}
		private void MasksProjectsTab_DeleteProjectButton_Click(object sender, RoutedEventArgs e) {
		}
		#endregion >>>>>>>>>>>>>>>>>>>>>>  MAP_INFO_PROJECTS Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<
		

		
		
		#region >>>>>>>>>>>>>>>>>>>>>>  PLME_ATTACHENT_MAPPINGS Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<
		private void MappingRulesTab_AddRuleButton_Click(object sender, RoutedEventArgs e) {
			// The save inserts it with the next ZZ_ID.
			MappingRule rule = new MappingRule();
			rule.Sequence = ViewModel.MappingRulesColl.Count + 1;
			rule.RecordStatus = RecordStatus.New;
			ViewModel.MappingRulesColl.Add(rule);
		}
		private void MappingRulesTab_DeleteRuleButton_Click(object sender, RoutedEventArgs e) {
			if (SelectedMappingRule == null)
				return;

			if (SelectedMappingRule.RecordStatus == RecordStatus.New) {
				ViewModel.MappingRulesColl.Remove(SelectedMappingRule);
			} else {
				SelectedMappingRule.RecordStatus = RecordStatus.Deleted;
			}
			SelectedMappingRule = null;
		}
		private void MappingRulesTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e) {
			if (!(DataContext is MainWindowViewModel))
				return;

			object rec = null;
			if (e.AddedItems.Count > 0) {
				rec = e.AddedItems[0];
			}

			// save reference to selected record 
			SelectedMappingRule = rec as MappingRule;

			// Both detail grids bind to the selected rule; when nothing is selected their
			// DataContext becomes null and they show no record.
			MappingRulesHeaderGrid.DataContext = SelectedMappingRule;
			MappingRulesDetailsGrid.DataContext = SelectedMappingRule;
		}
		
		#endregion >>>>>>>>>>>>>>>>>>>>>>  PLME_ATTACHENT_MAPPINGS Table <<<<<<<<<<<<<<<<<<<<<<<<<<<<



		//=========================================================================================
		// Click Event handling 
		#region EVENTS
        #region >>  General TAB  << 
		/// <summary>
		/// Loads the Help Lines and displays them in the table 
		/// </summary>
		private void GeneralTab_LoadTextHelpLinesButton_Click(object sender, RoutedEventArgs e) {
			// Read data resource - csv table and display it in the table		
			ContextualHelpManager.ReadTextHelpFile();
			// The grid is pointed at the collection the file read just filled, so the help file
			// has to be read first.
			GeneralTab_TextHelpLinesTable.ItemsSource = ContextualHelpManager.TextHelpLinesColl;
		}

		/// <summary>
		/// Generates and saves the Help Lines XAML output file 
		/// </summary>
		private void GeneralTab_SaveTextHelpLinesButton_Click(object sender, RoutedEventArgs e) {
			ContextualHelpManager.GenerateAndSaveTextHelpXAML();
		}
		
		#endregion   << General TAB >>
		

		#region >>  PreChecks TAB  <<
		private void PreChecksTab_UndoPreCheckButton_Click(object sender, RoutedEventArgs e) {
			// The view model reloads before the window rebuilds its subset collections, because
			// those collections are built from the view model's data; unsaved edits are lost.
			ViewModel.Initialize();
            InitializeCollections();
        }
        #endregion    <<  PreChecks TAB  >>

        #region >>  Return to Project TAB  <<
        private void PreConversionsTab_UndoOperationsButton_Click(object sender, RoutedEventArgs e) {
			ViewModel.Initialize();
            InitializeCollections();
		}
		private void PreConversionsTab_ResetButton_Click(object sender, RoutedEventArgs e) {
			ViewModel.ResetPreConversionsStatusAndSaveAsXML();
		}
		#endregion   << Return to Project TAB >>
		
		
		
		#region >>  Fix Users TAB  << 
		/// <summary>
		/// Generates new UserIDs for all users
		/// </summary>
		private void FixUsersTab_AutoGenerateButton_Click(object sender, RoutedEventArgs e) {
            ViewModel.AutoGenerateNewUserIDs();
        }
		#endregion   << Fix Users TAB >>



		#region >>  MetaData TAB  << 
		private void MetaDataTab_SaveMetaDataToTablesButton_Click(object sender, RoutedEventArgs e) {
			ViewModel.SaveMetadataToDB();
		}
		#endregion   << MetaData TAB >>


        #region >>  Vaults TAB  << 
		
		private void VaultsTab_GenerateVaultsButton_Click(object sender, RoutedEventArgs e) {
			// Definitions are generated first and then read back from the database, so the table
			// shows what was stored.
			ViewModel.GenerateVaultDefinitionsInfo();
			ViewModel.LoadVaultDefinitionsInfoFromDB();
		}
		private void VaultsTab_LoadVaultsFromDBButton_Click(object sender, RoutedEventArgs e) {
 			ViewModel.LoadVaultDefinitionsInfoFromDB();
		}
		

		#endregion   << Vaults TAB >>


		#region >>  TEXT FIELDS QUERIES TAB  << 
		
		
		private void TextsFieldsQueriesTable_ItemsSelectionChanged(object sender, ItemsSelectionChangedEventArgs e) {
			if (!(DataContext is MainWindowViewModel))
				return;

			// User selected one TextFieldQuery Rule therefore the associated SqlseQuery is displayed
			object rec = null;
			if (e.AddedItems.Count > 0) {
				rec = e.AddedItems[0];
			}

			// save reference to selected record 
	        SelectedTextFieldQuery = rec as TextFieldQuery;

			// With no query selected the box is emptied so that no text is left over from the
			// previous query.
			if (SelectedTextFieldQuery != null) {
				TextFieldsTab_SqlQueryTextBox.Text = SelectedTextFieldQuery.SqlQuery;
			} else {
				TextFieldsTab_SqlQueryTextBox.Text = "";
			}
		}
		
		#endregion   << TEXT FIELDS QUERIES TAB >>


		#region >>  *General* METHODS  <<<
		private void PreChecksTab_ValidateAsciiFileNames_Click(object sender, RoutedEventArgs e) {
			ViewModel.ValidateAsciiFileNames();
		}

		/// <summary>
		/// Checks the revision history of items, documents and folders; each type with improper
		/// history goes to its own EXPORT_DATA_DUMPS\<TYPE>_IMPROPER_HISTORY.xlsx.
		/// </summary>
		private void PreChecksTab_AnalyzeObjectRevisionsButton_Click(object sender, RoutedEventArgs e) {
			bool analysed = true;
			foreach (string objectType in new string[] { "ITEM", "DOC", "FOLDER" })
				analysed &= new ObjectRevisionsValidator().AnalyzePlmObjects(ViewModel.DBConnMgr, objectType);
			if (analysed)
				MessageBox.Show("Object revisions analysed.");
		}
		#endregion   << *General* METHODS >>>


	}
#endregion EVENTS
//=========================================================================================
}
