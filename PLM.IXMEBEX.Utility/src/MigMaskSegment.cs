/*
 * Holds one mask segment as twelve string properties. Each setter returns when the new value
 * equals the stored one, and otherwise stores it and calls OnPropertyChanged with the property's
 * name. Every field starts as "", and the class checks no relation between properties: minv and
 * maxv, for example, are stored as given with no comparison between them.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigMaskSegment : BasePropertyChanged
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

		private string _sgno = "";
		public string sgno
		{
			get { return _sgno; }
			set
			{
				// As text, "1" and "01" are different values here, so switching between them makes
				// a call each time.
				if (value == _sgno) return;
				_sgno = value;
				OnPropertyChanged("sgno");
			}
		}

		private string _sgty = "";
		public string sgty
		{
			get { return _sgty; }
			set
			{
				if (value == _sgty) return;
				_sgty = value;
				OnPropertyChanged("sgty");
			}
		}

		private string _fval = "";
		public string fval
		{
			get { return _fval; }
			set
			{
				if (value == _fval) return;
				_fval = value;
				OnPropertyChanged("fval");
			}
		}

		private string _sval = "";
		public string sval
		{
			get { return _sval; }
			set
			{
				if (value == _sval) return;
				_sval = value;
				OnPropertyChanged("sval");
			}
		}

		private string _slen = "";
		public string slen
		{
			get { return _slen; }
			set
			{
				if (value == _slen) return;
				_slen = value;
				OnPropertyChanged("slen");
			}
		}

		private string _patn = "";
		public string patn
		{
			get { return _patn; }
			set
			{
				if (value == _patn) return;
				_patn = value;
				OnPropertyChanged("patn");
			}
		}

		private string _incr = "";
		public string incr
		{
			get { return _incr; }
			set
			{
				if (value == _incr) return;
				_incr = value;
				OnPropertyChanged("incr");
			}
		}

		/// <summary>
		/// minv and maxv are independent strings; setting one does not compare it with the other or
		/// change it.
		/// </summary>
		private string _minv = "";
		public string minv
		{
			get { return _minv; }
			set
			{
				if (value == _minv) return;
				_minv = value;
				OnPropertyChanged("minv");
			}
		}

		private string _maxv = "";
		public string maxv
		{
			get { return _maxv; }
			set
			{
				if (value == _maxv) return;
				_maxv = value;
				OnPropertyChanged("maxv");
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

		/// <summary>
		/// Unlike the other properties, this one is upper case, and its notification literal uses
		/// the same upper-case name.
		/// </summary>
		private string _primary_sign = "";
		public string PRIMARY_SIGN
		{
			get { return _primary_sign; }
			set
			{
				// With the field starting as "", only a value other than "" makes the first call.
				if (value == _primary_sign) return;
				_primary_sign = value;
				OnPropertyChanged("PRIMARY_SIGN");
			}
		}

		#endregion Properties
	}
}
