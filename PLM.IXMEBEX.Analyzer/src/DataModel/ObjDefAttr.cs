/*
 * Carries one logical attribute row, which GetObjDefAttrs builds from the OBJ_DEF_ATTR query
 * joined to its label. FillListType ties it to a list type by matching TableName and LegacyAttr
 * against a ZZ_CLASS_ATTR row. Each setter raises a change notice only when the value changes.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Analyzer.DataModel
{
	/// <summary>
	/// An OBJ_DEF_ATTR row with its label; TableName is the table of its logical object or link
	/// definition, and LegacyAttr the column it shows.
	/// </summary>
	public class ObjDefAttr : BasePropertyChanged
	{
		#region Properties

		private string _objTitle;
		public string ObjTitle
		{
			get { return _objTitle; }
			set
			{
				if (value == _objTitle) return;
				_objTitle = value;
				OnPropertyChanged("ObjTitle");
			}
		}

		/// <summary>
		/// When this is null or empty, GetObjDefAttrs looks up the table among the object
		/// definitions. Otherwise it looks among the link definitions, where both ObjTitle and this
		/// title must match.
		/// </summary>
		private string _linkTitle;
		public string LinkTitle
		{
			get { return _linkTitle; }
			set
			{
				if (value == _linkTitle) return;
				_linkTitle = value;
				OnPropertyChanged("LinkTitle");
			}
		}

		/// <summary>
		/// Stays null when no definition matches, and then FillListType can never tie this
		/// attribute to a list type.
		/// </summary>
		private string _tableName;
		public string TableName
		{
			get { return _tableName; }
			set
			{
				if (value == _tableName) return;
				_tableName = value;
				OnPropertyChanged("TableName");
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

		private string _legacyAttr;
		public string LegacyAttr
		{
			get { return _legacyAttr; }
			set
			{
				if (value == _legacyAttr) return;
				_legacyAttr = value;
				OnPropertyChanged("LegacyAttr");
			}
		}

		/// <summary>
		/// LabelName and Description come from a left join on LABELS in language '0', so they carry
		/// no label when none exists.
		/// </summary>
		private string _labelName;
		public string LabelName
		{
			get { return _labelName; }
			set
			{
				if (value == _labelName) return;
				_labelName = value;
				OnPropertyChanged("LabelName");
			}
		}

		private string _description;
		public string Description
		{
			get { return _description; }
			set
			{
				if (value == _description) return;
				_description = value;
				OnPropertyChanged("Description");
			}
		}

		#endregion
	}
}
