/*
 * Covers three Utility types: DbRow lookup by column name with optional case matching, the Excel
 * export of a DataTable, and a class generated at runtime from ClassInfo.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PLM.IXMEBEX.Utility;
using Xunit;

namespace PLMIXMEBEX.Tests
{
    public class UtilityTypesTests
    {
        [Fact]
        public void DbRowGetValueMatchesCaseOnlyWhenAsked()
        {
            DbRow row = new DbRow();
            row.SetValue("ROLE_ID", "GA");

            // The second argument asks for an exact-case match. With false, role_id finds ROLE_ID;
            // with true, it does not. An unknown column gives null either way.
            Assert.Equal("GA", row.GetValue("role_id", false));
            Assert.Null(row.GetValue("role_id", true));
            Assert.Equal("GA", row.GetValue("ROLE_ID", true));
            Assert.Null(row.GetValue("USER_TYPE", false));
        }

        [Fact]
        public void ExportWritesHeadersAndRowsWithColumnLetters()
        {
            DataTable table = new DataTable("Items");
            // 677 columns run from A through Z, AA through YZ, and on to ZA, so the letters must
            // roll over from Z to AA and from YZ to ZA.
            for (int c = 0; c < 677; c++)
                table.Columns.Add("C" + c, typeof(string));
            DataRow dataRow = table.NewRow();
            dataRow[0] = "A1";
            dataRow[676] = "last";
            table.Rows.Add(dataRow);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            try
            {
                Assert.True(new ExportToExcel().Export(table, path, "Main"));

                using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
                {
                    WorkbookPart workbookPart = document.WorkbookPart;
                    Assert.Equal("Main", workbookPart.Workbook.Descendants<Sheet>().Single().Name.Value);
                    Cell[] cells = workbookPart.WorksheetParts.Single().Worksheet.Descendants<Cell>().ToArray();
                    // There are two rows of 677 cells, the header row of column names and the data
                    // row, and unset columns in the data row still get a cell.
                    Assert.Equal(1354, cells.Length);
                    // Zero-based cell 25 is Z1, 26 is AA1, 675 is YZ1 and 676 is ZA1.
                    Assert.Equal(new[] { "A1", "Z1", "AA1", "AB1", "YZ1", "ZA1" }, new[] { cells[0], cells[25], cells[26], cells[27], cells[675], cells[676] }.Select(cell => cell.CellReference.Value));
                    Assert.Equal("C676", cells[676].InnerText);
                    Assert.Equal("A2", cells[677].CellReference.Value);
                    Assert.Equal("A1", cells[677].InnerText);
                    Assert.Equal("ZA2", cells[1353].CellReference.Value);
                    Assert.Equal("last", cells[1353].InnerText);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GeneratedClassHasNotifyingPropertyPerAttribute()
        {
            ClassInfo classInfo = new ClassInfo();
            classInfo.ClassName = "Roles";
            // The generated type derives from the given base class, whose change notification the
            // property setter is expected to raise.
            classInfo.BaseClassType = typeof(Integration.Controls.BasePropertyChanged);
            classInfo.AttributesList.Add(new AttributeInfo { AttributeName = "Role", AttributeType = typeof(string), IsVirtual = true });
            classInfo.GenerateClass();

            object item = Activator.CreateInstance(classInfo.ClassType);
            string changed = null;
            ((INotifyPropertyChanged)item).PropertyChanged += (sender, e) => changed = e.PropertyName;
            // The property is set through reflection, since the type exists only after
            // GenerateClass.
            classInfo.ClassType.GetProperty("Role").SetValue(item, "GA");

            Assert.Equal("GA", classInfo.ClassType.GetProperty("Role").GetValue(item));
            Assert.Equal("Role", changed);
        }
    }
}
