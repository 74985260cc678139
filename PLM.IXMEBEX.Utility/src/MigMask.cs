/*
 * Holds one mask definition as sixteen string properties whose names match their notification
 * literals exactly, including the lower case. Every field starts as "", so a fresh instance
 * already equals "" and assigning it makes no call, while assigning null does. Each setter returns
 * early on an equal value, and otherwise stores the value and then calls OnPropertyChanged, so the
 * new value is in the field before any call is made.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigMask : BasePropertyChanged
	{
		#region Properties

		private string _ignr = "";
		public string ignr
		{
			get { return _ignr; }
			set
			{
				// string == compares by ordinal content, so "ABC" and "abc" differ and trigger a
				// call, but a different string instance holding the same text does not.
				if (value == _ignr) return;
				_ignr = value;
				OnPropertyChanged("ignr");
			}
		}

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

		private string _clas = "";
		public string clas
		{
			get { return _clas; }
			set
			{
				if (value == _clas) return;
				_clas = value;
				OnPropertyChanged("clas");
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

		private string _orno = "";
		public string orno
		{
			get { return _orno; }
			set
			{
				if (value == _orno) return;
				_orno = value;
				OnPropertyChanged("orno");
			}
		}

		private string _leng = "";
		public string leng
		{
			get { return _leng; }
			set
			{
				// The guard compares text, not numbers: moving between "05" and "5" counts as a
				// change each time, even though both read as the same number.
				if (value == _leng) return;
				_leng = value;
				OnPropertyChanged("leng");
			}
		}

		private string _pref = "";
		public string pref
		{
			get { return _pref; }
			set
			{
				if (value == _pref) return;
				_pref = value;
				OnPropertyChanged("pref");
			}
		}

		private string _refm = "";
		public string refm
		{
			get { return _refm; }
			set
			{
				if (value == _refm) return;
				_refm = value;
				OnPropertyChanged("refm");
			}
		}

		private string _init = "";
		public string init
		{
			get { return _init; }
			set
			{
				if (value == _init) return;
				_init = value;
				OnPropertyChanged("init");
			}
		}

		private string _pval = "";
		public string pval
		{
			get { return _pval; }
			set
			{
				if (value == _pval) return;
				_pval = value;
				OnPropertyChanged("pval");
			}
		}

		private string _zpad = "";
		public string zpad
		{
			get { return _zpad; }
			set
			{
				if (value == _zpad) return;
				_zpad = value;
				OnPropertyChanged("zpad");
			}
		}


		/// <summary>
		/// Like every other field here, this starts as "" and is compared as text by the guard
		/// below.
		/// </summary>
		private string _updt = "";
		public string updt
		{
			get { return _updt; }
			set
			{
				// Setting updt to the value it already holds returns here, so no call is made for
				// a repeat assignment.
				if (value == _updt) return;
				_updt = value;
				OnPropertyChanged("updt");
			}
		}

		private string _ursc = "";
		public string ursc
		{
			get { return _ursc; }
			set
			{
				if (value == _ursc) return;
				_ursc = value;
				OnPropertyChanged("ursc");
			}
		}

		private string _vodr = "";
		public string vodr
		{
			get { return _vodr; }
			set
			{
				if (value == _vodr) return;
				_vodr = value;
				OnPropertyChanged("vodr");
			}
		}

		private string _nrgr = "";
		public string nrgr
		{
			get { return _nrgr; }
			set
			{
				if (value == _nrgr) return;
				_nrgr = value;
				OnPropertyChanged("nrgr");
			}
		}

		private string _seri = "";
		public string seri
		{
			get { return _seri; }
			set
			{
				if (value == _seri) return;
				_seri = value;
				OnPropertyChanged("seri");
			}
		}

		#endregion Properties
	}
}
