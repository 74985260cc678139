/*
 * Holds one project mask row as five string properties on NotifyPropertyChangedBase. Every field
 * starts as "", and each setter returns on an equal value and otherwise stores the value and calls
 * OnPropertyChanged with the upper-case property name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class ProjMask : NotifyPropertyChangedBase
	{
		#region Properties

		private string _mask_id = "";
		public string MASK_ID
		{
			get { return _mask_id; }
			set
			{
				// Because the field starts as "", assigning "" to a fresh instance makes no call,
				// while assigning null does.
				if (value == _mask_id) return;
				_mask_id = value;
				OnPropertyChanged("MASK_ID");
			}
		}

		private string _class_name = "";
		public string CLASS_NAME
		{
			get { return _class_name; }
			set
			{
				if (value == _class_name) return;
				_class_name = value;
				OnPropertyChanged("CLASS_NAME");
			}
		}

		private string _key_name = "";
		public string KEY_NAME
		{
			get { return _key_name; }
			set
			{
				if (value == _key_name) return;
				_key_name = value;
				OnPropertyChanged("KEY_NAME");
			}
		}

		private string _project_id = "";
		public string PROJECT_ID 
		{
			get { return _project_id; }
			set
			{
				if (value == _project_id) return;
				_project_id = value;
				OnPropertyChanged("PROJECT_ID");
			}
		}

		/// <summary>
		/// The value is kept as text and compared as text, so two strings for the same moment
		/// written in different formats count as a change.
		/// </summary>
		private string _updated_on = "";
		public string UPDATED_ON
		{
			get { return _updated_on; }
			set
			{
				if (value == _updated_on) return;
				_updated_on = value;
				OnPropertyChanged("UPDATED_ON");
			}
		}

		#endregion Properties
	}
}
