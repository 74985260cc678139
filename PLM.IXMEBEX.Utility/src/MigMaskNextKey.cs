/*
 * Holds one mask next-key row as nine string properties, each stored in its own field and set
 * through a guard that skips equal values before storing and calling OnPropertyChanged with the
 * property's name. All fields start as "" except isfu, which starts as "0".
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigMaskNextKey : BasePropertyChanged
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

		private string _pfix = "";
		public string pfix
		{
			get { return _pfix; }
			set
			{
				if (value == _pfix) return;
				_pfix = value;
				OnPropertyChanged("pfix");
			}
		}

		/// <summary>
		/// isfu is the only field here with a non-empty default, so a new instance reads "0" and
		/// assigning "0" to it makes no call, whereas assigning "" does.
		/// </summary>
		private string _isfu = "0";
		public string isfu
		{
			get { return _isfu; }
			set
			{
				if (value == _isfu) return;
				_isfu = value;
				OnPropertyChanged("isfu");
			}
		}

		private string _seqn = "";
		public string seqn
		{
			get { return _seqn; }
			set
			{
				// The value is compared as text: "007" and "7" count as different and each switch
				// between them makes a call.
				if (value == _seqn) return;
				_seqn = value;
				OnPropertyChanged("seqn");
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


		/// <summary>
		/// Starts as "" like the other fields except isfu.
		/// </summary>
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
