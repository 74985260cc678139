/*
 * Tests the Utility's main view model against files written into a fresh temporary base directory.
 * It covers loading settings and the exported standard files on Initialize, comparing a custom
 * export with the standard one, saving and reloading tab descriptions, building the help document
 * from a CSV file, and marking edited rows with record statuses. Each test that writes files
 * deletes its directory in a finally block.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Integration.Controls;
using PLM.IXMEBEX.Utility;
using Xunit;

namespace PLMIXMEBEX.Tests
{
    public class UtilityViewModelTests
    {
        /// <summary>
        /// The folder is created here, and the trailing separator lets the view model and the tests
        /// add file names with plain concatenation.
        /// </summary>
        private static string NewBaseDirectory()
        {
            string baseDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(baseDirectory);
            return baseDirectory + Path.DirectorySeparatorChar;
        }

        private static void Write(string baseDirectory, string relativePath, string xml)
        {
            string path = Path.Combine(baseDirectory, relativePath);
            // Subfolders such as InputXml/Standard are created on demand.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Files are written as UTF-16, the encoding SettingsManager uses for its own file.
            File.WriteAllText(path, xml, System.Text.Encoding.Unicode);
        }

        [Fact]
        public void InitializeLoadsSettingsAndTheExportedFiles()
        {
            string baseDirectory = NewBaseDirectory();
            try
            {
                // Only two properties are set; the others are null and so are not written to the
                // file.
                SettingsManager saved = new SettingsManager { CustomSourceDB_Server = "srv", CustomSourceDB_Database = "legacy" };
                saved.WriteIntoXML(baseDirectory + "Settings.xml");
                // The second ROW has no SHORT_DESCR, which is expected to load as an empty
                // description.
                Write(baseDirectory, "InputXml/Standard/SourceListValues.xml",
                    "<ZZ_UDCDTYPE><GROUP TYPE_NAME=\"COLOR\"><ROW VALUE_ID=\"1\" SHORT_DESCR=\"Red\" /><ROW VALUE_ID=\"2\" /></GROUP></ZZ_UDCDTYPE>");
                // ID has no CharMaxlength, which is expected to load as -1. TITLE gives 40 and an
                // attribute type.
                Write(baseDirectory, "InputXml/Standard/SourceTableFields.xml",
                    "<TABLES><Table Name=\"ITEM\"><Column Name=\"ID\" DataType=\"int\" /><Column Name=\"TITLE\" DataType=\"varchar\" CharMaxlength=\"40\" AttrType=\"S\" /></Table></TABLES>");
                Write(baseDirectory, "InputXml/Standard/TargetListValues.xml",
                    "<TARGET_LIST_TYPES><GROUP DOMAIN_NAME=\"tccolor\"><ROW CONSTANT_ID=\"7\" CONSTANT_NAME=\"red\" CONSTANT_DESC=\"Rouge\" /></GROUP></TARGET_LIST_TYPES>");
                // The mapping names its list as color and its domain as TCCOLOR, in other casing
                // than the files they refer to. It maps only value 1, to constant 7.
                Write(baseDirectory, "InputXml/Standard/ListMapping.xml",
                    "<ListMappings><ListMapping TypeName=\"color\" Domain=\"TCCOLOR\" VBScriptName=\"\" VBScriptFunctionName=\"\"><ListMapping ValueID=\"1\" Constant=\"7\" /></ListMapping></ListMappings>");
                Write(baseDirectory, "XmlData/Components.xml",
                    "<Components><Component Order=\"1\" Type=\"Table\" Name=\"MIG_X\" Description=\"d\" Status=\"\" IgnoreComponent=\"False\" Directory=\"Tables\" Filename=\"MIG_X.sql\" /></Components>");

                MainWindowViewModel viewModel = new MainWindowViewModel();
                viewModel.BaseDirectory = baseDirectory;
                viewModel.Initialize();

                Assert.Equal("srv", viewModel.SettingsManager.CustomSourceDB_Server);
                Assert.Equal("legacy", viewModel.SettingsManager.CustomSourceDB_Database);
                SourceList list = (SourceList)viewModel.StandardSourceListColl.Single();
                Assert.Equal("COLOR", list.TypeName);
                Assert.Equal(new[] { 1, 2 }, list.Values.Select(v => v.ValueID));
                Assert.Equal(new[] { "Red", "" }, list.Values.Select(v => v.ShortDescription));
                SourceTable table = (SourceTable)viewModel.StandardSourceTablesColl.Single();
                Assert.Equal("ITEM", table.Name);
                Assert.Equal(new[] { -1, 40 }, table.Fields.Select(f => f.CharMaxLength));
                Assert.Equal("S", table.Fields[1].AttrType);
                ListMapping mapping = (ListMapping)viewModel.StandardListMappingColl.Single();
                // Assert.Same shows that the mapping links to the very SourceList object in the
                // standard collection, not a copy.
                Assert.Same(list, mapping.SourceList);
                // Value 1 maps to constant 7, and value 2, which has no mapping row, gets -1, so
                // the mapping holds one entry per source value.
                Assert.Equal(new[] { 7, -1 }, mapping.ValueMappingsList.Select(v => v.ConstantID));
                // The description comes from the target list row with CONSTANT_ID 7.
                Assert.Equal("Rouge", mapping.ValueMappingsList[0].ConstantDescription);
                Component component = (Component)viewModel.ComponentsColl.Single();
                Assert.Equal("MIG_X", component.Name);
                // The path is built from StandardInputXmlDirectory and the file name property,
                // which must match where Write put the file.
                Assert.True(File.Exists(viewModel.StandardInputXmlDirectory + viewModel.StandardSourceListValuesFileName));
                // No custom files were written, so the custom collection stays empty.
                Assert.Empty(viewModel.CustomSourceListColl);
            }
            finally
            {
                Directory.Delete(baseDirectory, true);
            }
        }

        [Fact]
        public void InitializeComparesCustomWithStandard()
        {
            string baseDirectory = NewBaseDirectory();
            try
            {
                // Both sides get the same four files. They differ in the casing of the shared name
                // and in one value or length each, and each side has a group or table found only
                // on that side.
                foreach (string side in new[] { "Standard", "Custom" })
                {
                    bool custom = side == "Custom";
                    string shared = custom ? "color" : "COLOR";
                    string only = custom ? "CUSTOM_ONLY" : "STANDARD_ONLY";
                    Write(baseDirectory, "InputXml/" + side + "/SourceListValues.xml",
                        "<ZZ_UDCDTYPE><GROUP TYPE_NAME=\"" + shared + "\"><ROW VALUE_ID=\"1\" SHORT_DESCR=\"Red\" /><ROW VALUE_ID=\"2\" SHORT_DESCR=\"" + (custom ? "Vert" : "Green") + "\" /></GROUP>" +
                        "<GROUP TYPE_NAME=\"" + only + "\"><ROW VALUE_ID=\"1\" /></GROUP></ZZ_UDCDTYPE>");
                    Write(baseDirectory, "InputXml/" + side + "/SourceTableFields.xml",
                        "<TABLES><Table Name=\"" + shared + "\"><Column Name=\"ID\" DataType=\"int\" /><Column Name=\"NAME\" DataType=\"varchar\" CharMaxlength=\"" + (custom ? "80" : "40") + "\" /></Table>" +
                        "<Table Name=\"" + only + "\"><Column Name=\"ID\" DataType=\"int\" /></Table></TABLES>");
                    Write(baseDirectory, "InputXml/" + side + "/TargetListValues.xml",
                        "<TARGET_LIST_TYPES><GROUP DOMAIN_NAME=\"" + shared + "\"><ROW CONSTANT_ID=\"1\" CONSTANT_NAME=\"red\" CONSTANT_DESC=\"Red\" /><ROW CONSTANT_ID=\"" + (custom ? "5" : "2") + "\" CONSTANT_NAME=\"green\" CONSTANT_DESC=\"Green\" /></GROUP>" +
                        "<GROUP DOMAIN_NAME=\"" + only + "\"><ROW CONSTANT_ID=\"1\" CONSTANT_NAME=\"x\" /></GROUP></TARGET_LIST_TYPES>");
                    // The custom target table adds an extra column, repeats id as ID, and changes
                    // the domain of name.
                    Write(baseDirectory, "InputXml/" + side + "/TargetTableFields.xml",
                        "<TABLES><Table Name=\"" + shared + "\"><Column Name=\"id\" Domain=\"tcid\" /><Column Name=\"name\" Domain=\"" + (custom ? "tcdsca" : "tcdesc") + "\" />" + (custom ? "<Column Name=\"extra\" Domain=\"tcdesc\" /><Column Name=\"ID\" Domain=\"tcid\" />" : "") + "</Table>" +
                        "<Table Name=\"" + only + "\"><Column Name=\"id\" Domain=\"tcid\" /></Table></TABLES>");
                }

                MainWindowViewModel viewModel = new MainWindowViewModel();
                viewModel.BaseDirectory = baseDirectory;
                // After Initialize, the Available, NewlyAdded and Missing collections are filled
                // for each of the four kinds of file.
                viewModel.Initialize();

                SourceList sourceList = (SourceList)viewModel.AvailableCustomSourceListColl.Single();
                Assert.Equal("color", sourceList.TypeName);
                // Value 1 matches exactly and value 2 differs in description (Vert against Green),
                // giving one match, one mismatch and nothing added or missing.
                Assert.Equal(new[] { RecordStatus.NoChange, RecordStatus.Conflict }, sourceList.Values.Select(v => v.RecordStatus));
                Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { sourceList.Matching, sourceList.Mismatch, sourceList.NewlyAdded, sourceList.Missing });
                Assert.Equal("CUSTOM_ONLY", ((SourceList)viewModel.NewlyAddedCustomSourceListColl.Single()).TypeName);
                Assert.Equal("STANDARD_ONLY", ((SourceList)viewModel.MissingStandardSourceListColl.Single()).TypeName);

                SourceTable sourceTable = (SourceTable)viewModel.AvailableCustomSourceTablesColl.Single();
                // NAME has length 80 against 40, and that field's conflict also marks the table as
                // a whole.
                Assert.Equal(RecordStatus.Conflict, sourceTable.RecordStatus);
                Assert.Equal(RecordStatus.Conflict, sourceTable.Fields.Single(f => f.Name == "NAME").RecordStatus);
                Assert.Equal("CUSTOM_ONLY", ((SourceTable)viewModel.NewlyAddedCustomSourceTablesColl.Single()).Name);
                Assert.Equal("STANDARD_ONLY", ((SourceTable)viewModel.MissingStandardSourceTablesColl.Single()).Name);

                TargetList targetList = (TargetList)viewModel.AvailableCustomTargetListColl.Single();
                // green has constant 5 against 2; red matches.
                Assert.Equal(RecordStatus.Conflict, targetList.Values.Single(v => v.ConstantName == "green").RecordStatus);
                Assert.Equal(new[] { 1, 1 }, new[] { targetList.Matching, targetList.Mismatch });
                Assert.Equal("CUSTOM_ONLY", ((TargetList)viewModel.NewlyAddedCustomTargetListColl.Single()).Domain);
                Assert.Equal("STANDARD_ONLY", ((TargetList)viewModel.MissingStandardTargetListColl.Single()).Domain);

                TargetTable targetTable = (TargetTable)viewModel.AvailableCustomTargetTablesColl.Single();
                // Of the custom fields, id and ID both match tcid, name differs in domain, extra
                // is new, and ID repeats id when case is ignored. That gives 2, 1, 1 and 1.
                Assert.Equal(new[] { 2, 1, 1, 1 }, new[] { targetTable.Matching, targetTable.Mismatch, targetTable.NewlyAdded, targetTable.Duplicates });
                // The first id is expected to be Conflict even though its domain matches; ID
                // repeats it.
                Assert.Equal(RecordStatus.Conflict, targetTable.Fields.First(f => f.Name == "id").RecordStatus);
                Assert.Equal(RecordStatus.AddedRecord, targetTable.Fields.Single(f => f.Name == "extra").RecordStatus);
                Assert.Equal("CUSTOM_ONLY", ((TargetTable)viewModel.NewlyAddedCustomTargetTablesColl.Single()).Name);
                Assert.Equal("STANDARD_ONLY", ((TargetTable)viewModel.MissingStandardTargetTablesColl.Single()).Name);
            }
            finally
            {
                Directory.Delete(baseDirectory, true);
            }
        }

        [Fact]
        public void TabsInfoSavedFromTheGeneralTabIsLoadedAgain()
        {
            string baseDirectory = NewBaseDirectory();
            try
            {
                MainWindowViewModel viewModel = new MainWindowViewModel();
                viewModel.BaseDirectory = baseDirectory;
                viewModel.Initialize();
                // The entry is added after Initialize, so it reaches the file only through
                // SaveTabsInfoAsXML.
                viewModel.TabsInfoListColl.Add(new TabInfo { Name = "Database", Description = "Connection details" });
                viewModel.SaveTabsInfoAsXML();

                MainWindowViewModel reloaded = new MainWindowViewModel();
                reloaded.BaseDirectory = baseDirectory;
                // A second view model on the same folder reads back what the first saved.
                reloaded.Initialize();

                // Only the saved entry is expected, so Initialize on a folder without a tabs file
                // adds no tabs of its own.
                TabInfo tabInfo = (TabInfo)reloaded.TabsInfoListColl.Single();
                Assert.Equal("Database", tabInfo.Name);
                Assert.Equal("Connection details", tabInfo.Description);
            }
            finally
            {
                Directory.Delete(baseDirectory, true);
            }
        }

        [Fact]
        public void HelpLinesFromTheCsvAreSavedAsTheHelpDocument()
        {
            // ContextualHelpManager works in App.config's BaseDirectory, which the test host leaves
            // unset: the working directory, where the build also copies Documentation.xml.
            string documentation = File.Exists("Documentation.xml") ? File.ReadAllText("Documentation.xml") : null;
            // The first line splits at its first comma only, the blank line yields nothing, and a
            // line with no comma becomes a topic with empty text. Each remaining line gives a
            // topic paragraph and a text paragraph.
            File.WriteAllText("TextHelp.csv", "Database,Connection details, one per database\n\nNo topic\n");
            try
            {
                ContextualHelpManager manager = new ContextualHelpManager();
                manager.ReadTextHelpFile();
                manager.GenerateAndSaveTextHelpXAML();

                XElement document = XDocument.Load("Documentation.xml").Root;
                Assert.Equal("FlowDocument", document.Name.LocalName);
                Assert.Equal(new[] { "Database", "Connection details, one per database", "No topic", "" }, document.Elements().Select(p => p.Value));
                // The topic paragraph is the bold one.
                Assert.Equal("Bold", (string)document.Elements().First().Attribute("FontWeight"));
            }
            finally
            {
                File.Delete("TextHelp.csv");
                // The earlier Documentation.xml, if there was one, is written back so later runs
                // see the copied file again.
                if (documentation != null)
                    File.WriteAllText("Documentation.xml", documentation);
            }
        }
    

        [Fact]
        public void AnEditOfALoadedRowMarksItWithTheStatusItsSaveReads()
        {
            MainWindowViewModel viewModel = new MainWindowViewModel();
            // The loaders fill a row before they add it.
            MigRouteStep step = new MigRouteStep { RouteID = "R1", StepID = "10" };
            MappingRule rule = new MappingRule { ZZ_ID = "4" };
            MigSyncRules loaded = new MigSyncRules { ZZID = "1" };
            MigSyncRules added = new MigSyncRules { ZZID = "-1", RecordStatus = RecordStatus.New };
            MigSyncRules deleted = new MigSyncRules { ZZID = "2" };
            // Adding the filled rows leaves their status alone; the step is still NoChange until a
            // property changes.
            viewModel.MigRouteStepColl.Add(step);
            viewModel.MappingRulesColl.Add(rule);
            foreach (MigSyncRules syncRule in new[] { loaded, added, deleted })
                viewModel.MigSyncRulesColl.Add(syncRule);
            // deleted is marked after it is added, so the edit below must leave Deleted in place.
            deleted.RecordStatus = RecordStatus.Deleted;
            Assert.Equal(RecordStatus.NoChange, step.RecordStatus);

            // Each type marks an edit with its own status: the route step NewlyModified, the
            // mapping rule ToUpdate, and a loaded sync rule Modified.
            step.NewStepID = "20";
            rule.NEW_PDM_FLD_ID = "item_id";
            foreach (MigSyncRules syncRule in new[] { loaded, added, deleted })
                syncRule.valu = "A";

            Assert.Equal(RecordStatus.NewlyModified, step.RecordStatus);
            Assert.Equal(RecordStatus.ToUpdate, rule.RecordStatus);
            // A New or Deleted sync rule keeps its status when edited.
            Assert.Equal(new[] { RecordStatus.Modified, RecordStatus.New, RecordStatus.Deleted }, new[] { loaded.RecordStatus, added.RecordStatus, deleted.RecordStatus });

            // Written by a save, then edited again.
            step.RecordStatus = RecordStatus.Existing;
            step.NewStepID = "30";
            // An Existing step goes back to NewlyModified on its next edit.
            Assert.Equal(RecordStatus.NewlyModified, step.RecordStatus);
        }
    }
}
