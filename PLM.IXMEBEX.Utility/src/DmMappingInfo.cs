/*
 * Defines the records that describe how source tables, fields and lists map to target and Prov
 * tables, and DmMappingInfo, which holds one list of each record type. XmlSerializer reads and
 * writes the records using the element names in their XmlElement attributes. The Duplicate methods
 * build new lists of new objects in source order and replace null strings with string.Empty. The
 * DuplicateAndFill variants do the same, but when a key field is null or empty they ask the user
 * in a Yes/No message box whether to fill it. The answer travels across rows and calls in the
 * caller's ref responseToAll and boxResult variables. ConvertToObservableCollection puts the
 * existing objects into an ObservableCollection without copying them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace PLM.IXMEBEX.DataStructures.Common.SchemaMappings
{
    /// <summary>
    /// One list-type mapping row. DuplicateAndFill treats TObjId and SourceTable as the two fields
    /// that must not be empty; the other four are copied with only the null-to-empty rule.
    /// </summary>
    public class ListMapping
    {
        /// <summary>
        /// Builds one new ListMapping per source item, in the same order. Each of the six strings
        /// is taken as it is, or as string.Empty when null, so no copy carries a null string. Edits
        /// to the copies never reach the source rows. An empty srcList gives an empty list. A null
        /// srcList, or a null item in it, makes the loop throw NullReferenceException.
        /// </summary>
        public static List<ListMapping> Duplicate(List<ListMapping> srcList)
        {
            List<ListMapping> destList = new List<ListMapping>();
            foreach (ListMapping lm in srcList)
            {
                ListMapping destLm = new ListMapping();

                if (lm.TObjId != null)
                    destLm.TObjId = lm.TObjId;
                else
                    destLm.TObjId = string.Empty;

                if (lm.SourceTable != null)
                    destLm.SourceTable = lm.SourceTable;
                else
                    destLm.SourceTable = string.Empty;

                if (lm.SField != null)
                    destLm.SField = lm.SField;
                else
                    destLm.SField = string.Empty;

                if (lm.TargetTable != null)
                    destLm.TargetTable = lm.TargetTable;
                else
                    destLm.TargetTable = string.Empty;

                if (lm.TField != null)
                    destLm.TField = lm.TField;
                else
                    destLm.TField = string.Empty;

                if (lm.Idtype != null)
                    destLm.Idtype = lm.Idtype;
                else
                    destLm.Idtype = string.Empty;
                
                destList.Add(destLm);
            }

            return (destList);
        }

        /// <summary>
        /// Copies like Duplicate, but a null or "" TObjId or SourceTable is a gap. While
        /// responseToAll is false, each gap opens a dialog. A Yes sets responseToAll to true, so
        /// every later gap is filled without asking, in this call and in any later call given the
        /// same ref variable. A No is stored in boxResult, leaves the gap empty, and the next gap
        /// asks again. Passing responseToAll as true skips every dialog.
        /// </summary>
        public static List<ListMapping> DuplicateAndFill(List<ListMapping> srcList, ref bool responseToAll, ref Nullable<MessageBoxResult> boxResult)
        {
            List<ListMapping> destList = new List<ListMapping>();
            string message = "";

            foreach (ListMapping lm in srcList)
            {
                ListMapping destLm = new ListMapping();

                if (lm.TObjId != null && lm.TObjId.Length > 0)
                {
                    destLm.TObjId = lm.TObjId;
                }
                else
                {
                    // A single responseToAll flag answers both this question and the SourceTable
                    // question below. A Yes here therefore also fills empty SourceTable values
                    // silently.
                    if (!responseToAll)
                    {
                        message = "Found empty TObjId in a ListType mapping ixmebexObj.f_ixmebex_source_list_xml column." +
                                  "\nShould all found empty TObjId in the ListType mapping ixmebexObj.f_ixmebex_source_list_xml column be automatically mapped with a '_N' suffix?";
                        boxResult = MessageBox.Show(message, "List Type Mapping Auto Correction", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (boxResult == MessageBoxResult.Yes)
                            responseToAll = true;
                    }
                    
                    // The filled id joins the row's SourceTable and SField and adds "_N". For
                    // example, SourceTable "T1" and SField "F2" give "T1F2_N". A null part adds
                    // nothing to the result. SourceTable is read from the source row, so a row
                    // whose SourceTable is itself empty contributes only SField.
                    if (responseToAll || boxResult == MessageBoxResult.Yes)
                        destLm.TObjId = lm.SourceTable + lm.SField + "_N";
                    else
                        destLm.TObjId = string.Empty;
                }

                if (lm.SourceTable != null && lm.SourceTable.Length > 0)
                {
                    destLm.SourceTable = lm.SourceTable;
                }
                else
                {
                    // This is the same ask-once rule as for TObjId, but the dialog text shows the
                    // TargetTable value that would be used.
                    if (!responseToAll)
                    {
                        message = "Found empty SourceTable in a ListType mapping ixmebexObj.f_ixmebex_source_list_xml column." +
                                  "\nShould all found empty SourceTable in the ListType mapping ixmebexObj.f_ixmebex_source_list_xml column be automatically filled with TargetTable (" + lm.TargetTable + ") value?";
                        boxResult = MessageBox.Show(message, "List Type Mapping Auto Correction", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (boxResult == MessageBoxResult.Yes)
                            responseToAll = true;
                    }
                    
                    // On Yes, the empty SourceTable takes the row's TargetTable value. On No, it
                    // becomes string.Empty.
                    if (responseToAll || boxResult == MessageBoxResult.Yes)
                        destLm.SourceTable = lm.TargetTable;
                    else
                        destLm.SourceTable = string.Empty;
                }

                // The remaining four strings follow Duplicate's rule: null becomes string.Empty,
                // and no question is asked.
                if (lm.SField != null)
                    destLm.SField = lm.SField;
                else
                    destLm.SField = string.Empty;

                if (lm.TargetTable != null)
                    destLm.TargetTable = lm.TargetTable;
                else
                    destLm.TargetTable = string.Empty;

                if (lm.TField != null)
                    destLm.TField = lm.TField;
                else
                    destLm.TField = string.Empty;

                if (lm.Idtype != null)
                    destLm.Idtype = lm.Idtype;
                else
                    destLm.Idtype = string.Empty;
                
                destList.Add(destLm);
            }

            return (destList);
        }

        /// <summary>
        /// Adds the same ListMapping objects to a new ObservableCollection in list order. The items
        /// are shared, so editing one through the collection changes the list's object. Adding or
        /// removing items changes only the collection. A null list makes the loop throw.
        /// </summary>
        public static ObservableCollection<ListMapping> ConvertToObservableCollection(List<ListMapping> listMapping)
        {
            ObservableCollection<ListMapping> collection = new ObservableCollection<ListMapping>();
            foreach (ListMapping lObj in listMapping)
            {
                collection.Add(lObj);
            }
            return collection;
        }

        /// <summary>
        /// XmlSerializer uses the element name &lt;tobjId&gt;. XML names are case-sensitive, and
        /// ListValueMapping uses &lt;tObjId&gt;, so the two types do not read each other's element.
        /// </summary>
        [XmlElement("tobjId")]
        public string TObjId { get; set; }

        [XmlElement("sourceTable")]
        public string SourceTable { get; set; }

        [XmlElement("sField")]
        public string SField { get; set; }

        [XmlElement("targetTable")]
        public string TargetTable { get; set; }

        [XmlElement("tField")]
        public string TField { get; set; }

        [XmlElement("idtype")]
        public string Idtype { get; set; }
    }

    /// <summary>
    /// A plain XML record of three strings. This file gives it no copy or fill helpers.
    /// </summary>
    public class ValueMapping
    {
        [XmlElement("diTable")]
        public string DiTable { get; set; }

        [XmlElement("diCode")]
        public string DiCode { get; set; }

        [XmlElement("targetValueName")]
        public string TargetValueName { get; set; }
    }

    /// <summary>
    /// Holds ValueMapping's three elements plus tObjId, which is spelled with a capital O, unlike
    /// ListMapping's tobjId.
    /// </summary>
    public class ListValueMapping
    {
        [XmlElement("tObjId")]
        public string TObjId { get; set; }

        [XmlElement("diTable")]
        public string DiTable { get; set; }

        [XmlElement("diCode")]
        public string DiCode { get; set; }

        [XmlElement("targetValueName")]
        public string TargetValueName { get; set; }
    }

    /// <summary>
    /// Holds a provTable element and a sourceTables element as plain strings. Its shape and element
    /// names are the same as ProvFieldMappingInfo's.
    /// </summary>
    public class ProvTableMappingInfo
    {
        [XmlElement("provTable")]
        public string ProvTable { get; set; }

        [XmlElement("sourceTables")]
        public string SourceTables { get; set; }
    }

    /// <summary>
    /// Pairs a SourceTable with a ProvTable. Only the two strings are kept, and they are copied
    /// with the same null-to-empty rule as ListMapping.
    /// </summary>
    public class ProvTableMapping
    {
        /// <summary>
        /// Builds new ProvTableMapping objects in source order. A null SourceTable or ProvTable
        /// becomes string.Empty. An empty list gives an empty list.
        /// </summary>
        public static List<ProvTableMapping> Duplicate(List<ProvTableMapping> srcList)
        {
            List<ProvTableMapping> destList = new List<ProvTableMapping>();
            foreach (ProvTableMapping pfm in srcList)
            {
                ProvTableMapping destPfm = new ProvTableMapping();

                if (pfm.SourceTable != null)
                    destPfm.SourceTable = pfm.SourceTable;
                else
                    destPfm.SourceTable = string.Empty;

                if (pfm.ProvTable != null)
                    destPfm.ProvTable = pfm.ProvTable;
                else
                    destPfm.ProvTable = string.Empty;
                
                destList.Add(destPfm);
            }

            return (destList);
        }

        /// <summary>
        /// Puts the same objects into an ObservableCollection without copying them, so edits to an
        /// item show in both places.
        /// </summary>
        public static ObservableCollection<ProvTableMapping> ConvertToObservableCollection(List<ProvTableMapping> listMapping)
        {
            ObservableCollection<ProvTableMapping> collection = new ObservableCollection<ProvTableMapping>();
            foreach (ProvTableMapping lObj in listMapping)
            {
                collection.Add(lObj);
            }
            return collection;
        }

        [XmlElement("sourceTable")]
        public string SourceTable { get; set; }

        [XmlElement("provTable")]
        public string ProvTable { get; set; }
    }

    /// <summary>
    /// One table entry to export. ProvisioningTable is written as an XML boolean (true/false), and
    /// TableName and FilteringCondition are written as text.
    /// </summary>
    public class IXMEBEXTablesToExportInfo
    {
        [XmlElement("provisioningtable")]
        public bool ProvisioningTable { get; set; }

        [XmlElement("tablename")]
        public string TableName { get; set; }

        [XmlElement("filteringcondition")]
        public string FilteringCondition { get; set; }
    }

    /// <summary>
    /// Same two string elements as ProvTableMappingInfo.
    /// </summary>
    public class ProvFieldMappingInfo
    {
        [XmlElement("provTable")]
        public string ProvTable { get; set; }

        [XmlElement("sourceTables")]
        public string SourceTables { get; set; }
    }

    /// <summary>
    /// One field-level mapping row. The source side is SourceTable, SField, SInfoFromMapping and
    /// the S type, length and precision. The Prov side is ProvTable, ProvField and the P type,
    /// length and precision. Lengths and precisions are stored as strings, not numbers.
    /// </summary>
    public class ProvFieldMapping
    {
        /// <summary>
        /// Builds new ProvFieldMapping objects in source order. Among the copied properties, a null
        /// string is stored as string.Empty. The source rows are left untouched.
        /// </summary>
        public static List<ProvFieldMapping> Duplicate(List<ProvFieldMapping> srcList)
        {
            List<ProvFieldMapping> destList = new List<ProvFieldMapping>();
            foreach (ProvFieldMapping pfm in srcList)
            {
                ProvFieldMapping destPfm = new ProvFieldMapping();

                if (pfm.SourceTable != null)
                    destPfm.SourceTable = pfm.SourceTable;
                else
                    destPfm.SourceTable = string.Empty;

                if (pfm.SInfoFromMapping != null)
                    destPfm.SInfoFromMapping = pfm.SInfoFromMapping;
                else
                    destPfm.SInfoFromMapping = string.Empty;

                if (pfm.SDataType != null)
                    destPfm.SDataType = pfm.SDataType;
                else
                    destPfm.SDataType = string.Empty;

                if (pfm.SLength != null)
                    destPfm.SLength = pfm.SLength;
                else
                    destPfm.SLength = string.Empty;

                if (pfm.SPrecision != null)
                    destPfm.SPrecision = pfm.SPrecision;
                else
                    destPfm.SPrecision = string.Empty;

                if (pfm.ProvTable != null)
                    destPfm.ProvTable = pfm.ProvTable;
                else
                    destPfm.ProvTable = string.Empty;

                if (pfm.ProvField != null)
                    destPfm.ProvField = pfm.ProvField;
                else
                    destPfm.ProvField = string.Empty;

                if (pfm.PDataType != null)
                    destPfm.PDataType = pfm.PDataType;
                else
                    destPfm.PDataType = string.Empty;

                if (pfm.PLength != null)
                    destPfm.PLength = pfm.PLength;
                else
                    destPfm.PLength = string.Empty;

                if (pfm.PPrecision != null)
                    destPfm.PPrecision = pfm.PPrecision;
                else
                    destPfm.PPrecision = string.Empty;

                destList.Add(destPfm);
            }

            return (destList);
        }

        /// <summary>
        /// Copies like Duplicate, but treats a null or empty SInfoFromMapping as a gap. While
        /// responseToAll is false, a dialog titled messageCaption asks about the gap. A Yes fills
        /// it with the literal "IXMEBEX_-T" and sets responseToAll, so later gaps in this call and
        /// in later calls sharing the ref variable are filled without asking. A No leaves the gap
        /// as string.Empty, and the next gap asks again.
        /// </summary>
        public static List<ProvFieldMapping> DuplicateAndFill(List<ProvFieldMapping> srcList, string messageCaption, ref bool responseToAll, ref Nullable<MessageBoxResult> boxResult)
        {
            List<ProvFieldMapping> destList = new List<ProvFieldMapping>();
            string message = "";

            foreach (ProvFieldMapping pfm in srcList)
            {
                ProvFieldMapping destPfm = new ProvFieldMapping();

                if (pfm.SourceTable != null)
                    destPfm.SourceTable = pfm.SourceTable;
                else
                    destPfm.SourceTable = string.Empty;

                if (pfm.SInfoFromMapping == null || pfm.SInfoFromMapping.Length <= 0)
                {
                    if (!responseToAll)
                    {
                        // The message names the row as SourceTable-SField. A null SourceTable
                        // shows as nothing in the concatenation, and a null SField is replaced
                        // with "".
                        message = "Found empty SourceTable-SourceFld " +
                                  "(" + pfm.SourceTable + "-" + (pfm.SField != null ? pfm.SField : "" ) + ")" +
                                  " in the FieldMapping's Source SInfoFromMapping column." +
                                  "\nShould all found empty SourceTable-SourceFld columns in the FieldMappings Source SInfoFromMapping column be automatically filled with default TargetInfo value?";
                        boxResult = MessageBox.Show(message, messageCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (boxResult == MessageBoxResult.Yes)
                            responseToAll = true;
                    }
                    
                    if (responseToAll || boxResult == MessageBoxResult.Yes)
                        destPfm.SInfoFromMapping = "IXMEBEX_-T";
                    else
                        destPfm.SInfoFromMapping = string.Empty;
                }
                else
                    destPfm.SInfoFromMapping = pfm.SInfoFromMapping;

                if (pfm.SDataType != null)
                    destPfm.SDataType = pfm.SDataType;
                else
                    destPfm.SDataType = string.Empty;

                if (pfm.SLength != null)
                    destPfm.SLength = pfm.SLength;
                else
                    destPfm.SLength = string.Empty;

                if (pfm.SPrecision != null)
                    destPfm.SPrecision = pfm.SPrecision;
                else
                    destPfm.SPrecision = string.Empty;

                if (pfm.ProvTable != null)
                    destPfm.ProvTable = pfm.ProvTable;
                else
                    destPfm.ProvTable = string.Empty;

                if (pfm.ProvField != null)
                    destPfm.ProvField = pfm.ProvField;
                else
                    destPfm.ProvField = string.Empty;

                if (pfm.PDataType != null)
                    destPfm.PDataType = pfm.PDataType;
                else
                    destPfm.PDataType = string.Empty;

                if (pfm.PLength != null)
                    destPfm.PLength = pfm.PLength;
                else
                    destPfm.PLength = string.Empty;

                if (pfm.PPrecision != null)
                    destPfm.PPrecision = pfm.PPrecision;
                else
                    destPfm.PPrecision = string.Empty;

                destList.Add(destPfm);
            }

            return (destList);
        }

        /// <summary>
        /// Variant of DuplicateAndFill in which an empty SInfoFromMapping is never filled: under
        /// either answer it stays string.Empty. A Yes instead prefixes the copy's SourceTable with
        /// text taken from ProvTable, which leaves the row to be completed by hand, as the dialog
        /// text explains. responseToAll and boxResult carry the answer across rows and calls, as in
        /// DuplicateAndFill.
        /// </summary>
        public static List<ProvFieldMapping> DuplicateForCustomAndFill(List<ProvFieldMapping> srcList, string messageCaption, ref bool responseToAll, ref Nullable<MessageBoxResult> boxResult)
        {
            List<ProvFieldMapping> destList = new List<ProvFieldMapping>();
            string message = "";

            foreach (ProvFieldMapping pfm in srcList)
            {
                ProvFieldMapping destPfm = new ProvFieldMapping();

                if (pfm.SourceTable != null)
                    destPfm.SourceTable = pfm.SourceTable;
                else
                    destPfm.SourceTable = string.Empty;

                if (pfm.SInfoFromMapping == null || pfm.SInfoFromMapping.Length <= 0)
                {
                    if (!responseToAll)
                    {
                        message = "Found empty SourceTable-SourceFld " +
                                  "(" + pfm.SourceTable + "-" + (pfm.SField != null ? pfm.SField : "" ) + ")" +
                                  " in the FieldMapping's Source SInfoFromMapping column." +
                                  "\n\nShould all found empty SourceTable-SourceFld columns in the FieldMappings Source SInfoFromMapping column be manually edited?" +
                                  "\n\nIf you respond YES, you need to modify source table/field name accordingly and destination table/field name accordingly later on" +
                                  "\n\nGenerally, this scenario happens when you added a new file seeder template field that is not exists in the provisioning database and you didn't complete the mapping for that new field.";

                        boxResult = MessageBox.Show(message, messageCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (boxResult == MessageBoxResult.Yes)
                            responseToAll = true;
                    }
                    
                    // Only rows with an empty SInfoFromMapping reach this branch. A row that
                    // already has mapping info keeps its SourceTable unprefixed.
                    if (responseToAll || boxResult == MessageBoxResult.Yes)
                    {
                        destPfm.SInfoFromMapping = string.Empty;

                        # region /* Evaluate SourceTable  */

                        // AutoCAD-IXMEBEX_-AutoCAD-T

                        if ((destPfm.SourceTable != null && destPfm.SourceTable.Length > 0) && 
                           (pfm.ProvTable != null && pfm.ProvTable.Length > 0) &&
                           (destPfm.SourceTable.StartsWith(pfm.ProvTable + "-") == false) )
                        {
                            // A ProvTable without the "IXMEBEX_-" prefix is used whole: ProvTable
                            // "P1" with SourceTable "T1" gives "P1-T1". A SourceTable that already
                            // starts with "P1-" fails the check above and is left alone, so it is
                            // not prefixed twice.
                            if (pfm.ProvTable.StartsWith("IXMEBEX_-") == false)
                            {
                                destPfm.SourceTable = pfm.ProvTable + "-" + destPfm.SourceTable;
                            }
                            else
                            {
                                // Evaluate text that appears between "IXMEBEX_-" and "-" 
                                // e.g: The text inserted is "AutoCAD" for the "IXMEBEX_-AutoCAD-" case

                                int startIndex = pfm.ProvTable.IndexOf("IXMEBEX_-") + "IXMEBEX_-".Length;
                                // Uses the last '-'; a ProvTable with no '-' after the prefix
                                // gives all the text after it.
                                int lastIndex = pfm.ProvTable.LastIndexOf("-");
                                // With ProvTable "IXMEBEX_-ABC-T", startIndex is 9 (the prefix
                                // length, found at index 0) and the last '-' is at 12. That gives
                                // 3 characters, "ABC". With "IXMEBEX_-T", the last '-' is at 8,
                                // which is below 9, so lastIndex becomes the length 10 and the
                                // text is "T".
                                if (lastIndex < startIndex)
                                    lastIndex = pfm.ProvTable.Length;
                                int insertingTextLen = lastIndex - startIndex;
                                string insertingText = pfm.ProvTable.Substring(startIndex, insertingTextLen);

                                // For example, ProvTable "IXMEBEX_-AutoCAD-T" with SourceTable
                                // "T1" gives "AutoCAD-T1".
                                destPfm.SourceTable = insertingText + "-" + destPfm.SourceTable;
                            }
                        }

                        # endregion

                        # region /* Evaluate sourceFld */


                        if (pfm.SField != null)
                            destPfm.SField = pfm.SField;
                        else
                            destPfm.SField = string.Empty;
                        
                        # endregion
                    }
                    else
                        destPfm.SInfoFromMapping = string.Empty;
                }
                else
                    destPfm.SInfoFromMapping = pfm.SInfoFromMapping;

                // These strings are copied with the null-to-empty rule whatever the answer and
                // whether or not the row had a gap.
                if (pfm.SDataType != null)
                    destPfm.SDataType = pfm.SDataType;
                else
                    destPfm.SDataType = string.Empty;

                if (pfm.SLength != null)
                    destPfm.SLength = pfm.SLength;
                else
                    destPfm.SLength = string.Empty;

                if (pfm.SPrecision != null)
                    destPfm.SPrecision = pfm.SPrecision;
                else
                    destPfm.SPrecision = string.Empty;

                if (pfm.ProvTable != null)
                    destPfm.ProvTable = pfm.ProvTable;
                else
                    destPfm.ProvTable = string.Empty;

                if (pfm.ProvField != null)
                    destPfm.ProvField = pfm.ProvField;
                else
                    destPfm.ProvField = string.Empty;

                if (pfm.PDataType != null)
                    destPfm.PDataType = pfm.PDataType;
                else
                    destPfm.PDataType = string.Empty;

                if (pfm.PLength != null)
                    destPfm.PLength = pfm.PLength;
                else
                    destPfm.PLength = string.Empty;

                if (pfm.PPrecision != null)
                    destPfm.PPrecision = pfm.PPrecision;
                else
                    destPfm.PPrecision = string.Empty;

                destList.Add(destPfm);
            }

            return (destList);
        }

        /// <summary>
        /// Wraps the same ProvFieldMapping objects in an ObservableCollection in list order.
        /// Nothing is copied.
        /// </summary>
        public static ObservableCollection<ProvFieldMapping> ConvertToObservableCollection(List<ProvFieldMapping> listMapping)
        {
            ObservableCollection<ProvFieldMapping> collection = new ObservableCollection<ProvFieldMapping>();
            foreach (ProvFieldMapping lObj in listMapping)
            {
                collection.Add(lObj);
            }
            return collection;
        }

        [XmlElement("sourceTable")]
        public string SourceTable { get; set; }

        /// <summary>
        /// Both fill variants read this value to decide whether a row needs a dialog. Null and ""
        /// count alike.
        /// </summary>
        [XmlElement("sInfoFromMapping")]
        public string SInfoFromMapping { get; set; }

        [XmlElement("sField")]
        public string SField { get; set; }

        [XmlElement("sDataType")]
        public string SDataType { get; set; }

        [XmlElement("sLength")]
        public string SLength { get; set; }

        [XmlElement("sPrecision")]
        public string SPrecision { get; set; }

        [XmlElement("provTable")]
        public string ProvTable { get; set; }

        [XmlElement("provField")]
        public string ProvField { get; set; }

        [XmlElement("pDataType")]
        public string PDataType { get; set; }

        [XmlElement("pLength")]
        public string PLength { get; set; }

        [XmlElement("pPrecision")]
        public string PPrecision { get; set; }
    }

    /// <summary>
    /// Container for one set of mapping data, with one list per record type. Its properties have no
    /// XmlElement attributes, so XmlSerializer uses the property names as element names.
    /// </summary>
    public class DmMappingInfo
    {
        /// <summary>
        /// All eight lists start empty, so a new instance can be added to without null checks.
        /// </summary>
        public DmMappingInfo()
        {
            ListMappingColl = new List<ListMapping>();
            ValueMappingColl = new List<ValueMapping>();
            ListValueMappingColl = new List<ListValueMapping>();
            ProvTableMappingInfoColl = new List<ProvTableMappingInfo>();
            StandardProvTableMappingColl = new List<ProvTableMapping>();
            IXMEBEXTablesToExportInfoColl = new List<IXMEBEXTablesToExportInfo>();
            StandardProvFieldMappingInfoColl = new List<ProvFieldMappingInfo>();
            StandardProvFieldMappingColl = new List<ProvFieldMapping>();
        }

        public List<ListMapping> ListMappingColl { get; set; }

        public List<ValueMapping> ValueMappingColl { get; set; }

        public List<ListValueMapping> ListValueMappingColl { get; set; }

        public List<ProvTableMappingInfo> ProvTableMappingInfoColl { get; set; }

        public List<ProvTableMapping> StandardProvTableMappingColl { get; set; }

        public List<IXMEBEXTablesToExportInfo> IXMEBEXTablesToExportInfoColl { get; set; }

        public List<ProvFieldMappingInfo> StandardProvFieldMappingInfoColl { get; set; }

        public List<ProvFieldMapping> StandardProvFieldMappingColl { get; set; }
    }
}
