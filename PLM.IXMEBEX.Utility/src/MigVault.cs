/*
 * Holds one vault row as four string properties and one bool, built on NotifyPropertyChangedBase
 * rather than the BasePropertyChanged used by the Mig* classes above. Each setter returns on an
 * equal value and otherwise stores the value and calls OnPropertyChanged with the property's name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigVault : NotifyPropertyChangedBase
	{
		#region Properties

		/// <summary>
		/// Unlike the other string fields here, _zz_id has no initializer and so starts null;
		/// assigning null to a fresh instance makes no call, while assigning "" does.
		/// </summary>
		private string _zz_id;
		public string ZZ_ID
		{
			get { return _zz_id; }
			set
			{
				if (value == _zz_id) return;
				_zz_id = value;
				OnPropertyChanged("ZZ_ID");
			}
		}

		private string _vault = "";
		public string Vault
		{
			get { return _vault; }
			set
			{
				if (value == _vault) return;
				_vault = value;
				OnPropertyChanged("Vault");
			}
		}

		private string _description = "";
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

		private string _syncTasksField = "";
		public string SyncTasksField 
		{
			get { return _syncTasksField; }
			set
			{
				if (value == _syncTasksField) return;
				_syncTasksField = value;
				OnPropertyChanged("SyncTasksField");
			}
		}

		/// <summary>
		/// A bool starts false, so setting IsDefaultVault to false on a fresh instance returns
		/// without a call, and setting it to true makes one.
		/// </summary>
		private bool _isDefaultVault;
		public bool IsDefaultVault
		{
			get { return _isDefaultVault; }
			set
			{
				if (value == _isDefaultVault) return;
				_isDefaultVault = value;
				OnPropertyChanged("IsDefaultVault");
			}
		}

		#endregion Properties
	}
}
