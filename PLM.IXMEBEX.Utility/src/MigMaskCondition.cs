/*
 * Holds one mask condition as thirteen string properties, several of them in pairs such as anor
 * and str_anor, open and str_open, oper and str_oper, clos and str_clos. Each setter writes only
 * its own field, so nothing in the class keeps the two members of a pair consistent; a caller that
 * changes one must set the other itself. All fields start as "", and each setter returns early on
 * an equal value and otherwise stores it and calls OnPropertyChanged with its own name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigMaskCondition : BasePropertyChanged
	{
		#region Properties

		private string _mask = "";
		public string mask
		{
			get { return _mask; }
			set
			{
				if (value == _mask) return;
				_mask = value;
				OnPropertyChanged("mask");
			}
		}

		private string _cnum = "";
		public string cnum
		{
			get { return _cnum; }
			set
			{
				if (value == _cnum) return;
				_cnum = value;
				OnPropertyChanged("cnum");
			}
		}

		private string _anor = "";
		public string anor
		{
			get { return _anor; }
			set
			{
				// Changing anor does not touch _str_anor; the two are read and written
				// independently.
				if (value == _anor) return;
				_anor = value;
				OnPropertyChanged("anor");
			}
		}

		/// <summary>
		/// str_anor is its own field with its own notification name, so setting it and setting anor
		/// produce two separate calls.
		/// </summary>
		private string _str_anor = "";
		public string str_anor
		{
			get { return _str_anor; }
			set
			{
				if (value == _str_anor) return;
				_str_anor = value;
				OnPropertyChanged("str_anor");
			}
		}

		private string _open = "";
		public string open
		{
			get { return _open; }
			set
			{
				if (value == _open) return;
				_open = value;
				OnPropertyChanged("open");
			}
		}

		private string _str_open = "";
		public string str_open
		{
			get { return _str_open; }
			set
			{
				// Because the field starts as "", assigning "" to a fresh instance returns here
				// without a call, but assigning null does not.
				if (value == _str_open) return;
				_str_open = value;
				OnPropertyChanged("str_open");
			}
		}

		private string _keyn = "";
		public string keyn
		{
			get { return _keyn; }
			set
			{
				if (value == _keyn) return;
				_keyn = value;
				OnPropertyChanged("keyn");
			}
		}

		private string _oper = "";
		public string oper
		{
			get { return _oper; }
			set
			{
				if (value == _oper) return;
				_oper = value;
				OnPropertyChanged("oper");
			}
		}

		private string _str_oper = "";
		public string str_oper
		{
			get { return _str_oper; }
			set
			{
				// Setting str_oper leaves oper unchanged.
				if (value == _str_oper) return;
				_str_oper = value;
				OnPropertyChanged("str_oper");
			}
		}

		private string _valu = "";
		public string valu
		{
			get { return _valu; }
			set
			{
				if (value == _valu) return;
				_valu = value;
				OnPropertyChanged("valu");
			}
		}

		private string _clos = "";
		public string clos
		{
			get { return _clos; }
			set
			{
				if (value == _clos) return;
				_clos = value;
				OnPropertyChanged("clos");
			}
		}

		private string _str_clos = "";
		public string str_clos
		{
			get { return _str_clos; }
			set
			{
				// This is the last of the paired fields; like the others it is set only through
				// its own property.
				if (value == _str_clos) return;
				_str_clos = value;
				OnPropertyChanged("str_clos");
			}
		}

		private string _updt = "";
		public string updt
		{
			get { return _updt; }
			set
			{
				if (value == _updt) return;
				_updt = value;
				OnPropertyChanged("updt");
			}
		}

		#endregion Properties
	}
}
