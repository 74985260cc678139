/*
 * Carries one ZZ_CLASS_ATTR row that refers to a list type; GetZzClassAttrs builds it.
 * FillListType attaches it to every list type whose name equals UdtpReference, ignoring case.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Analyzer.DataModel
{
	/// <summary>
	/// A ZZ_CLASS_ATTR row: an attribute (column) of a class (table) whose values come from a
	/// list type (UDTP_REFERENCE).
	/// </summary>
	public class ZzClassAttr : BasePropertyChanged
	{
		#region Properties

		/// <summary>
		/// FillListType matches this against ObjDefAttr.TableName, and AttrName against
		/// ObjDefAttr.LegacyAttr, to find the logical attributes that show this column.
		/// </summary>
		private string _classID;
		public string ClassID
		{
			get { return _classID; }
			set
			{
				if (value == _classID) return;
				_classID = value;
				OnPropertyChanged("ClassID");
			}
		}

		private string _attrName;
		public string AttrName
		{
			get { return _attrName; }
			set
			{
				if (value == _attrName) return;
				_attrName = value;
				OnPropertyChanged("AttrName");
			}
		}

		private string _attrType;
		public string AttrType
		{
			get { return _attrType; }
			set
			{
				if (value == _attrType) return;
				_attrType = value;
				OnPropertyChanged("AttrType");
			}
		}

		private string _udtpReference;
		public string UdtpReference
		{
			get { return _udtpReference; }
			set
			{
				if (value == _udtpReference) return;
				_udtpReference = value;
				OnPropertyChanged("UdtpReference");
			}
		}

		#endregion
	}
}
