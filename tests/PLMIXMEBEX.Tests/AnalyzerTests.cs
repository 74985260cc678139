/*
 * Exercises the Analyzer's main view model without a database. It covers building the SQL Server
 * connection string, reading saved settings and the component and pre-check files through the
 * Utility view model, comparing custom list types and tables with a baseline, and writing the
 * results file. Comparisons get their input as lists of DbRow built by the Row, Value and Column
 * helpers, using the column names the queries return. Tests that touch files use a random
 * temporary data folder that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PLM.IXMEBEX.Analyzer;
using PLM.IXMEBEX.Analyzer.DataModel;
using PLM.IXMEBEX.Analyzer.Models;
using PLM.IXMEBEX.Utility;
using Xunit;
using MainWindowViewModel = PLM.IXMEBEX.Analyzer.MainWindowViewModel;

namespace PLMIXMEBEX.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test and calls Dispose after it, so every test gets
    /// its own data folder.
    /// </summary>
    public class AnalyzerTests : IDisposable
    {
        /// <summary>
        /// The folder is only named here, not created. The trailing separator lets callers append
        /// file and folder names with plain concatenation, as in _dataDirectory + "XmlData".
        /// </summary>
        private readonly string _dataDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

        public void Dispose()
        {
            if (Directory.Exists(_dataDirectory))
                Directory.Delete(_dataDirectory, true);
        }

        // The Analyzer keeps its files in the Utility's folder layout below its data folder.
        private MainWindowViewModel NewViewModel()
        {
            // The nested initializer has no new, so it sets BaseDirectory on the UtilityViewModel
            // instance the view model already holds rather than replacing it.
            return new MainWindowViewModel { UtilityViewModel = { BaseDirectory = _dataDirectory } };
        }

        private static DbRow Row(params string[] columnsAndValues)
        {
            DbRow row = new DbRow();
            // Arguments come in name, value pairs: Row("A", "1", "B", null) sets A to "1" and B to
            // null. An odd count throws when i + 1 runs past the end.
            for (int i = 0; i < columnsAndValues.Length; i += 2)
                row[columnsAndValues[i]] = columnsAndValues[i + 1];
            return row;
        }

        private static DbRow Value(string typeName, string valueId, string description)
        {
            return Row("TYPE_NAME", typeName, "VALUE_ID", valueId, "SHORT_DESCR", description);
        }

        private static DbRow Column(string table, string column, string dataType, string length)
        {
            return Row("TABLE_NAME", table, "COLUMN_NAME", column, "DATA_TYPE", dataType, "CHARACTER_MAXIMUM_LENGTH", length);
        }

        [Fact]
        public void BuildConnectionStringUsesSqlServerLogin()
        {
            // The password contains a semicolon, so the string parses back to "p;w" only if
            // BuildConnectionString quotes it. IntegratedSecurity being false shows that a SQL
            // Server login is used.
            string connectionString = new MainWindowViewModel().BuildConnectionString("srv\\SQL", "sa", "p;w", "LEGACY");

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            Assert.Equal("srv\\SQL", builder.DataSource);
            Assert.Equal("sa", builder.UserID);
            Assert.Equal("p;w", builder.Password);
            Assert.Equal("LEGACY", builder.InitialCatalog);
            Assert.False(builder.IntegratedSecurity);
        }

        [Fact]
        public void SettingsWrittenByWriteIntoXMLAreReadBackByInitialize()
        {
            MainWindowViewModel first = NewViewModel();
            first.Initialize();
            // With no settings file in the new folder, Initialize leaves the password null.
            Assert.Null(first.Password);
            // The Analyzer's SettingsManager takes server, user, password and database. The
            // assertions after the second Initialize show that these land in the CustomSourceDB
            // entries of the Utility's settings.
            first.SettingsManager.WriteIntoXML("srv", "sa", "secret", "LEGACY");

            MainWindowViewModel second = NewViewModel();
            second.Initialize();

            Assert.Equal("secret", second.Password);
            Assert.Equal("srv", second.UtilityViewModel.SettingsManager.CustomSourceDB_Server);
            Assert.Equal("sa", second.UtilityViewModel.SettingsManager.CustomSourceDB_User);
            Assert.Equal("LEGACY", second.UtilityViewModel.SettingsManager.CustomSourceDB_Database);
            // The connection manager's Custom connection is built from the reloaded values in the
            // same way as BuildConnectionString.
            Assert.Equal(second.BuildConnectionString("srv", "sa", "secret", "LEGACY"), second.DBConnMgr.GetConnectionString(DmDatabaseType.Custom));
        }

        [Fact]
        public void InitializeLoadsTheComponentsAndPreChecksFiles()
        {
            Directory.CreateDirectory(_dataDirectory + "XmlData");
            // All component attributes are text in the file, including Order and IgnoreComponent.
            new XElement("Components",
                new XElement("Component", new XAttribute("Order", "2"), new XAttribute("Type", "Stored Procedure"), new XAttribute("Name", "MIG_USERS_Sp"), new XAttribute("Description", ""),
                    new XAttribute("IgnoreComponent", "True"), new XAttribute("Status", ""), new XAttribute("Directory", "Procs"), new XAttribute("Filename", "MIG_USERS_Sp.sql"))).Save(_dataDirectory + "XmlData/Components.xml");
            new XElement("PreChecks",
                new XElement("PreCheck", new XAttribute("Name", "Users"), new XAttribute("Details", "d"), new XAttribute("Status", ""))).Save(_dataDirectory + "XmlData/PreChecks.xml");

            MainWindowViewModel viewModel = NewViewModel();
            viewModel.Initialize();

            // The Utility's loaders fill the collections that the window binds.
            Assert.Equal("MIG_USERS_Sp", Assert.IsType<Component>(Assert.Single(viewModel.ComponentsColl)).Name);
            Assert.Equal("Users", Assert.IsType<PreCheck>(Assert.Single(viewModel.PreChecksColl)).Name);
        }

        [Fact]
        public void ListTypesAreModifiedNewlyAddedOrMissingAgainstTheBaseline()
        {
            // The baseline in the format of the Utility's list export.
            Directory.CreateDirectory(_dataDirectory);
            string baselineFile = _dataDirectory + "SourceListValues.xml";
            new XElement("ZZ_UDCDTYPE",
                new XElement("GROUP", new XAttribute("TYPE_NAME", "COLOR"),
                    new XElement("ROW", new XAttribute("VALUE_ID", "1"), new XAttribute("SHORT_DESCR", "Red")),
                    new XElement("ROW", new XAttribute("VALUE_ID", "2"), new XAttribute("SHORT_DESCR", "Green")),
                    new XElement("ROW", new XAttribute("VALUE_ID", "4"), new XAttribute("SHORT_DESCR", "Black"))),
                new XElement("GROUP", new XAttribute("TYPE_NAME", "STATUS"),
                    new XElement("ROW", new XAttribute("VALUE_ID", "1"), new XAttribute("SHORT_DESCR", "Open"))),
                new XElement("GROUP", new XAttribute("TYPE_NAME", "UNIT"),
                    new XElement("ROW", new XAttribute("VALUE_ID", "1"), new XAttribute("SHORT_DESCR", "mm")))).Save(baselineFile);
            // The custom type names use other casing than the baseline (Color against COLOR), so a
            // match must ignore case. Status equals its baseline exactly, and SIZE has no baseline
            // group.
            List<DbRow> customRows = new List<DbRow>
            {
                Value("Color", "1", "Red"), Value("Color", "2", "green"), Value("Color", "3", "Blue"),
                Value("Status", "1", "Open"),
                Value("SIZE", "1", "Small"), Value("SIZE", "2", "Large")
            };
            // The attribute refers to "size" in lower case, yet it is expected on the SIZE list
            // type below.
            List<ZzClassAttr> zzClassAttrs = MainWindowViewModel.GetZzClassAttrs(new List<DbRow>
            {
                Row("CLASS_ID", "ITEM", "ATTR_NAME", "SIZE_CODE", "ATTR_TYPE", "L", "UDTP_REFERENCE", "size")
            });
            // The second and third lists give the object tables and the link tables. The first
            // attribute has no link title, and the second belongs to the Uses link.
            List<ObjDefAttr> objDefAttrs = MainWindowViewModel.GetObjDefAttrs(
                new List<DbRow>
                {
                    Row("OBJ_TITLE", "Part", "LINK_TITLE", null, "ATTR_NAME", "Size", "LEGACY_ATTR", "SIZE_CODE"),
                    Row("OBJ_TITLE", "Part", "LINK_TITLE", "Uses", "ATTR_NAME", "Size", "LEGACY_ATTR", "SIZE_CODE")
                },
                new List<DbRow> { Row("TABLE_NAME", "ITEM", "TITLE", "Part") },
                new List<DbRow> { Row("OBJ_TITLE", "Part", "TITLE", "Uses", "TABLE_NAME", "ITEM_LINK") });

            MainWindowViewModel viewModel = new MainWindowViewModel();
            viewModel.PrepareListTypesDifferences(customRows, MainWindowViewModel.ReadStandardListValues(baselineFile), zzClassAttrs, objDefAttrs);

            ListType color = Assert.IsType<ListType>(Assert.Single(viewModel.ModifiedListTypesColl));
            Assert.Equal("Color", color.TypeName);
            // Color has values 1, 2, 3 against baseline 1, 2, 4. That gives three each, one
            // modified (2, green against Green, so descriptions compare with case), one newly
            // added (3) and one missing (4).
            Assert.Equal(new[] { 3, 3, 1, 1, 1 }, new[] { color.ValuesCount, color.StandardValuesCount, color.ModifiedValues, color.NewlyAddedValues, color.MissingValues });
            List<ListTypeDetails> details = viewModel.ModifiedListTypeDetailsColl.Cast<ListTypeDetails>().ToList();
            // ShortDescription carries the custom text and Comments the baseline text; each is
            // empty on the side where the value does not exist.
            Assert.Equal(new[] { "2 Modified green Green", "3 Newly Added Blue ", "4 Missing  Black" },
                details.Select(d => $"{d.ValueID} {d.Differs} {d.ShortDescription} {d.Comments}"));

            BaseListType size = Assert.Single(viewModel.NewlyAddedListTypesColl.Cast<BaseListType>());
            Assert.Equal("SIZE", size.TypeName);
            Assert.Equal("SIZE_CODE", Assert.Single(size.ZzClassAttrsList).AttrName);
            // Only the object's attribute shows ITEM.SIZE_CODE; the link's is on ITEM_LINK.
            ObjDefAttr sizeAttr = Assert.Single(size.ObjDefAttrsList);
            Assert.Equal("ITEM", sizeAttr.TableName);
            Assert.Equal("ITEM_LINK", objDefAttrs[1].TableName);

            // UNIT exists only in the baseline. Status, which is equal on both sides, appears in
            // none of the three collections.
            Assert.Equal("UNIT", Assert.Single(viewModel.MissingListTypesColl.Cast<BaseListType>()).TypeName);
        }

        [Fact]
        public void NothingIsComparedWithoutABaseline()
        {
            MainWindowViewModel viewModel = new MainWindowViewModel();
            // The stale entry must be gone afterwards, so the method clears its collections even
            // when it then finds no baseline rows to compare with.
            viewModel.NewlyAddedTablesColl.Add(new TableList());

            viewModel.PrepareTablesDifferences(new List<DbRow> { Column("ITEM", "ITEM_KEY", "varchar", "40") }, new List<DbRow>());

            Assert.Empty(viewModel.NewlyAddedTablesColl);
            Assert.Empty(viewModel.ModifiedTablesColl);
            Assert.Empty(viewModel.MissingTablesColl);
            // Reading the table baseline from a missing file throws rather than returning an empty
            // list.
            Assert.Throws<FileNotFoundException>(() => MainWindowViewModel.ReadStandardTableFields(Path.Combine(_dataDirectory, "none.xml")));
        }

        [Fact]
        public void TablesAreModifiedNewlyAddedOrMissingAgainstTheBaseline()
        {
            // Names and data types differ in case from the standard rows, which must not count as
            // a change: item_key with VARCHAR matches ITEM_KEY with varchar. DOC is identical, so
            // it shows in no collection.
            List<DbRow> customRows = new List<DbRow>
            {
                Column("item", "item_key", "VARCHAR", "40"), Column("item", "DESCR", "varchar", "80"), Column("item", "ZZ_NOTE", "text", null),
                Column("DOC", "DOC_KEY", "varchar", "40"),
                Column("ZZ_CUSTOM", "ID", "int", null)
            };
            List<DbRow> standardRows = new List<DbRow>
            {
                Column("ITEM", "ITEM_KEY", "varchar", "40"), Column("ITEM", "DESCR", "varchar", "40"), Column("ITEM", "REVISION", "varchar", "10"),
                Column("DOC", "DOC_KEY", "varchar", "40"),
                Column("FOLDER", "FOLDER_KEY", "varchar", "40")
            };

            MainWindowViewModel viewModel = new MainWindowViewModel();
            viewModel.PrepareTablesDifferences(customRows, standardRows);

            TableList item = Assert.Single(viewModel.ModifiedTablesColl.Cast<TableList>());
            Assert.Equal("item", item.Name);
            // item has three fields against three: DESCR is modified (80 against 40), ZZ_NOTE is
            // newly added and REVISION is missing.
            Assert.Equal(new[] { 3, 3, 1, 1, 1 }, new[] { item.FieldsCount, item.StandardFieldsCount, item.ModifiedFields, item.NewlyAddedFields, item.MissingFields });
            // A null length becomes -1, and a missing field shows the baseline length. For a
            // modified field, Comments gives the baseline type, as varchar(40).
            Assert.Equal(new[] { "item DESCR Modified 80 varchar(40)", "item ZZ_NOTE Newly Added -1 ", "item REVISION Missing 10 " },
                viewModel.ModifiedTablesDetailsColl.Cast<TableField>().Select(f => $"{f.Table} {f.Name} {f.Differs} {f.CharMaxLength} {f.Comments}"));
            // Whole tables present on one side only, ZZ_CUSTOM and FOLDER, go to the newly added
            // and missing collections.
            Assert.Equal("ZZ_CUSTOM", Assert.Single(viewModel.NewlyAddedTablesColl.Cast<TableList>()).Name);
            Assert.Equal("FOLDER", Assert.Single(viewModel.MissingTablesColl.Cast<TableList>()).Name);
        }

        [Fact]
        public void UnsupportedObjectTypesAreTheObjectTablesBesideThePrimeTables()
        {
            // Of the four rows only the ECO one is expected to remain; the item table, the second
            // row for eco and the row without a table name are all left out.
            List<DbRow> objectDefs = MainWindowViewModel.GetUnsupportedObjectDefs(new List<DbRow>
            {
                Row("TABLE_NAME", "item", "TITLE", "Part"), Row("TABLE_NAME", "ECO", "TITLE", "Change"),
                Row("TABLE_NAME", "eco", "TITLE", "Change Request"), Row("TABLE_NAME", null, "TITLE", "Virtual")
            });

            Assert.Equal("Change", Assert.Single(objectDefs)["TITLE"]);
        }

        [Fact]
        public void SaveAsXMLWritesWhatTheCollectionsHold()
        {
            MainWindowViewModel viewModel = NewViewModel();
            BaseListType size = new BaseListType { TypeName = "SIZE", ValuesCount = 2 };
            size.ZzClassAttrsList.Add(new ZzClassAttr { ClassID = "ITEM", AttrName = "SIZE_CODE" });
            viewModel.NewlyAddedListTypesColl.Add(size);
            viewModel.PrimeTablesRecordsInfoColl.Add(new RecordsInfo { Topic = "ITEM", TableName = "ITEM", RecordsCount = 12 });
            viewModel.WorkflowAndBPSystemCommandsColl.Add(new MigEORouteSystem { RouteID = "R1", SystemCmdText = "run" });

            // SaveAsXML writes to ResultsFileName in the Utility's base directory. It writes one
            // element per collection, named after that collection, holding one element per item
            // named after its type.
            viewModel.SaveAsXML();

            XElement root = XDocument.Load(_dataDirectory + MainWindowViewModel.ResultsFileName).Root;
            XElement sizeElement = root.Element("NewlyAddedListTypes").Element("BaseListType");
            Assert.Equal("SIZE", (string)sizeElement.Attribute("TypeName"));
            Assert.Equal("2", (string)sizeElement.Attribute("ValuesCount"));
            Assert.Null(sizeElement.Attribute("RecordStatus"));
            // Nested lists of an item are written as child elements inside it.
            Assert.Equal("SIZE_CODE", (string)sizeElement.Element("ZzClassAttrsList").Element("ZzClassAttr").Attribute("AttrName"));
            Assert.Equal("12", (string)root.Element("RecordsInPrimeTables").Element("RecordsInfo").Attribute("RecordsCount"));
            Assert.Equal("run", (string)root.Element("WorkflowAndBPSystemCommands").Element("MigEORouteSystem").Attribute("SystemCmdText"));
            // A collection with no items still writes its element, just empty.
            Assert.Empty(root.Element("ModifiedTables").Elements());
        }
    }
}
