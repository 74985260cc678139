/*
 * Writes a DataTable to an .xlsx file with one worksheet in which every header and value is an
 * inline text cell. Export copies the column names, and each row's values converted to strings,
 * into an SLExcelData. GenerateExcel then builds the Open XML package in a memory stream: a
 * workbook part, one worksheet part, and a Sheet entry that links the two. Headers fill row 1 and
 * data rows follow from row 2, each cell addressed by ColumnLetter plus the row number.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace PLM.IXMEBEX.Utility
{
    public class ExportToExcel
    {
        #region Export

        /// <summary>
        /// Maps a zero-based column index to its letters: 0 gives "A", 25 gives "Z" and 26 gives
        /// "AA".
        /// </summary>
        private String ColumnLetter(int intCol)
        {
            // Letters count in base 26 with no zero digit, so 675 gives "YZ" and 676 gives "ZA".
            var letters = string.Empty;
            // For 26, n starts at 27: (27-1)%26 is 0, which adds "A", then n becomes 26/26 = 1,
            // which adds another "A", and the loop stops when n reaches 0.
            for (var n = intCol + 1; n > 0; n = (n - 1) / 26)
                letters = (char)('A' + (n - 1) % 26) + letters;

            return letters;
        }

        private Cell CreateTextCell(string header, UInt32 index, string text)
        {
            // Inline strings keep the text inside the cell, so the package needs no shared string
            // table part.
            var cell = new Cell { DataType = CellValues.InlineString, CellReference = header + index };

            var istring = new InlineString();
            var t = new Text { Text = text };
            istring.AppendChild(t);
            cell.AppendChild(istring);

            return cell;
        }

        public byte[] GenerateExcel(SLExcelData data)
        {
            var document = new MemoryStream();
            var spreadsheetDocument = SpreadsheetDocument.Create(document, SpreadsheetDocumentType.Workbook);


            // Create the Excel data file parts
            var workbookpart = spreadsheetDocument.AddWorkbookPart();
            workbookpart.Workbook = new Workbook();

            var worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
            var workSheetData = new SheetData();
            worksheetPart.Worksheet = new Worksheet(workSheetData);

            // The workbook shows only the sheets listed here, and the Id ties this entry to the
            // worksheet part created above.
            var sheets = spreadsheetDocument.WorkbookPart.Workbook.AppendChild(new Sheets());

            var sheet = new Sheet()
            {
                Id = spreadsheetDocument.WorkbookPart.GetIdOfPart(worksheetPart),
                SheetId = 1,
                Name = data.SheetName ?? "Sheet 1"
            };

            sheets.AppendChild(sheet);

            //========================
            // Build Excel File Header

            uint rowIndex = 0;
            // Pre-incrementing makes the header row 1, and the same rowIndex goes into every cell
            // reference, so each cell matches its row.
            var headerRow = new Row { RowIndex = ++rowIndex };
            workSheetData.AppendChild(headerRow);

            var colIndex = 0;
            foreach (var header in data.Headers)
            {
                headerRow.AppendChild(CreateTextCell(ColumnLetter(colIndex++), rowIndex, header ?? string.Empty));
            }

            //======================
            // Data Columns Property
            if (data.Headers.Count > 0)
            {
                if (data.DataColumns != null)
                {
                    // A clone is inserted, so the caller's own Columns element is not attached to
                    // this worksheet; nothing is inserted when there are no headers or DataColumns
                    // is null.
                    var cols = (Columns)data.DataColumns.Clone();
                    worksheetPart.Worksheet.InsertAfter(cols, worksheetPart.Worksheet.SheetFormatProperties);
                }
            }

            //==============
            // Build Data Rows

            foreach (var dataRow in data.DataRows)
            {
                // Each row restarts at column A, so a row with fewer values than headers ends
                // early and extra values run past the last header column.
                colIndex = 0;
                var row = new Row { RowIndex = ++rowIndex };
                workSheetData.AppendChild(row);

                foreach (var val in dataRow)
                {
                    var dataCell = CreateTextCell(ColumnLetter(colIndex++), rowIndex, val ?? string.Empty);
                    row.AppendChild(dataCell);
                }
            }

            workbookpart.Workbook.Save();
            // Closing writes the package into the memory stream, so ToArray must come after it.
            spreadsheetDocument.Close();

            return document.ToArray();
        }

        /// <summary>
        /// Returns true once the file is written. Every failure, including a null or column-less
        /// table and file errors, is rethrown as a new Exception whose message is a prefix plus the
        /// original message, so false is never returned.
        /// </summary>
        public bool Export(DataTable dataTable, string excelFilePath, string SheetName)
        {
            bool isExported = false;

            try
            {
                int cols;

                if (dataTable == null || (cols = dataTable.Columns.Count) == 0)
                    throw new Exception("ExportToExcel: Null or empty input table!");

                SLExcelData excelData = new SLExcelData();
                excelData.SheetName = SheetName;
                excelData.Headers = new List<string>();
                // Export Headers
                for (int c = 0; c < cols; c++)
                    excelData.Headers.Add(dataTable.Columns[c].ColumnName);

                // Export row values
                excelData.DataRows = new List<List<string>>();


                for (int r = 0, rows = dataTable.Rows.Count; r < rows; r++)
                {
                    var row = new List<string>();
                    for (int c = 0; c < cols; c++)
                        row.Add(Convert.ToString(dataTable.Rows[r][c]));
                    excelData.DataRows.Add(row);
                }

                var Bytes = new ExportToExcel().GenerateExcel(excelData);
                System.IO.File.WriteAllBytes(excelFilePath, Bytes);

                isExported = true;
            }
            catch (Exception Ex)
            {
                throw new Exception("Error while Export To Excel: " + Ex.Message);
            }

            return isExported;

        }

        /// <summary>
        /// Builds a table with columns Item and Revision and three rows, then writes it to a fixed
        /// path under a sheet named Main.
        /// </summary>
        public void Test_Export()
        {
            object[] values = { };

            DataTable dataTable1 = new DataTable("Items");
            dataTable1.Columns.Add("Item", typeof(string));
            dataTable1.Columns.Add("Revision", typeof(string));

            values = new object[] { "A1", "0001" };
            dataTable1.Rows.Add(values);

            values = new object[] { "A2", "0002" };
            dataTable1.Rows.Add(values);

            values = new object[] { "A3", "0003" };
            dataTable1.Rows.Add(values);

            Export(dataTable1, @"C:\temp\Text_Excel.xlsx", "Main");
        }

        #endregion
    }
}
