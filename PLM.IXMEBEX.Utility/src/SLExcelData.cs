/*
 * Carries the sheet name, optional column definitions, header texts and row texts that
 * GenerateExcel writes, plus a status whose Success holds while Message is null, empty or
 * whitespace.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;

namespace PLM.IXMEBEX.Utility
{
    public class SLExcelData
    {
        public SLExcelStatus Status { get; set; }

        public Columns DataColumns { get; set; }

        public List<string> Headers { get; set; }

        public List<List<string>> DataRows { get; set; }

        public string SheetName { get; set; }


        /// <summary>
        /// Lists start empty, so callers can add to them at once; DataColumns and SheetName stay
        /// null until set.
        /// </summary>
        public SLExcelData()
        {
            Status = new SLExcelStatus();
            Headers = new List<string>();
            DataRows = new List<List<string>>();
        }
    }

    public class SLExcelStatus
    {
        public string Message { get; set; }

        public bool Success
        {
            get { return String.IsNullOrWhiteSpace(Message); }
        }
    }
}
