/*
 * Describes a source database schema as XML records. A DmSourceTableInfo holds separate standard
 * and custom lists of SourceTable; each table lists its SourceField entries, each field its
 * IndexInfo entries, and each index its ColumnInfo entries. Constructors start every nested list
 * empty. The lists marked with XmlElement are written as repeated elements with no wrapping
 * element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PLM.IXMEBEX.DataStructures.AccessSourceSchema_v15_2
{
    /// <summary>
    /// One index on a field. Its flags and its Check string are read straight from XML, and Columns
    /// collects every &lt;column&gt; child in document order.
    /// </summary>
    public class IndexInfo
    {
        public IndexInfo()
        {
            Columns = new List<ColumnInfo>();
        }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("foreign")]
        public bool Foreign { get; set; }

        [XmlElement("check")]
        public string Check { get; set; }

        [XmlElement("normal")]
        public bool Normal { get; set; }

        [XmlElement("unique")]
        public bool Unique { get; set; }

        [XmlElement("primaryKey")]
        public bool PrimaryKey { get; set; }

        [XmlElement("column")]
        public List<ColumnInfo> Columns { get; set; }
    }

    public class ColumnInfo
    {
        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("excolumn")]
        public string ExColumn { get; set; }

        [XmlElement("expression")]
        public string Expression { get; set; }

        [XmlElement("extable")]
        public string ExTable { get; set; }
    }

    public class SourceField
    {
        public SourceField()
        {
            Indexes = new List<IndexInfo>();
        }

        /// <summary>
        /// Puts the same SourceField objects into an ObservableCollection in list order. The fields
        /// are shared, not copied.
        /// </summary>
        public static ObservableCollection<SourceField> ConvertToObservableCollection(List<SourceField> fieldColl)
        {
            ObservableCollection<SourceField> collection = new ObservableCollection<SourceField>();
            foreach (SourceField sf in fieldColl)
            {
                collection.Add(sf);
            }
            return collection;
        }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("type")]
        public string Type { get; set; }

        /// <summary>
        /// Length and Precision are nullable ints, so a field can have no value for either.
        /// </summary>
        [XmlElement("length")]
        public Nullable<int> Length { get; set; }

        [XmlElement("precision")]
        public Nullable<int> Precision { get; set; }

        [XmlElement("default")]
        public string Default { get; set; }

        [XmlElement("rightside")]
        public bool RightSide { get; set; }

        [XmlElement("notEmpty")]
        public bool NotEmpty { get; set; }

        [XmlElement("index")]
        public List<IndexInfo> Indexes { get; set; }
    }

    public class SourceTable
    {
        public SourceTable()
        {
            Fields = new List<SourceField>();
        }

        /// <summary>
        /// Same sharing wrapper for tables: edits to a table made through the collection show in
        /// the list's object.
        /// </summary>
        public static ObservableCollection<SourceTable> ConvertToObservableCollection(List<SourceTable> tableColl)
        {
            ObservableCollection<SourceTable> collection = new ObservableCollection<SourceTable>();
            foreach (SourceTable st in tableColl)
            {
                collection.Add(st);
            }
            return collection;
        }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("field")]
        public List<SourceField> Fields { get; set; }
    }

    /// <summary>
    /// Keeps standard and custom source tables in two separate lists, both empty after
    /// construction.
    /// </summary>
    public class DmSourceTableInfo
    {
        public DmSourceTableInfo()
        {
            StandardSourceTablesColl = new List<SourceTable>();
            CustomSourceTablesColl = new List<SourceTable>();
        }

        public List<SourceTable> StandardSourceTablesColl { get; set; }
        
        public List<SourceTable> CustomSourceTablesColl { get; set; }
    }
}
