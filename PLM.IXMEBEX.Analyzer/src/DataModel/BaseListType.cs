using Integration.Controls;
using System.Collections.Generic;

namespace PLM.IXMEBEX.Analyzer.DataModel
{
	/// <summary>
	/// A list type (ZZ_UDCDTYPE.TYPE_NAME) found on one side only, with the attributes that refer
	/// to it.
	/// </summary>
	public class BaseListType : BasePropertyChanged
	{
		#region Properties

		public List<ZzClassAttr> ZzClassAttrsList { get; } = new List<ZzClassAttr>();
		public List<ObjDefAttr> ObjDefAttrsList { get; } = new List<ObjDefAttr>();

		private string _typeName;
		public string TypeName
		{
			get { return _typeName; }
			set
			{
				if (value == _typeName) return;
				_typeName = value;
				OnPropertyChanged("TypeName");
			}
		}

		private int _valuesCount;
		public int ValuesCount
		{
			get { return _valuesCount; }
			set
			{
				if (value == _valuesCount) return;
				_valuesCount = value;
				OnPropertyChanged("ValuesCount");
			}
		}

		#endregion
	}
}
