/*
 * Holds one target field's Name, Description, Domain, numeric DbType, DefaultValue and Comments,
 * raising PropertyChanged on each real change. GetTargetFieldDescription matches these fields by
 * Name without regard to case and returns their Description.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility 
{public class TargetField : BasePropertyChanged
	{
		private string _name;
		private string _description;
		private string _domain;
		/// <summary>
		/// Starts at -1 rather than 0, so a DbType of 0 appears only once it is assigned.
		/// </summary>
		private int _dbType = -1;
		private string _defaultValue;
		private string _comments;
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (value == _name)
				{
					return;
				}
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (value == _description)
				{
					return;
				}
				_description = value;
				OnPropertyChanged(nameof(Description));
			}
		}
		public string Domain
		{
			get
			{
				return _domain;
			}
			set
			{
				if (value == _domain)
				{
					return;
				}
				_domain = value;
				OnPropertyChanged(nameof(Domain));
			}
		}
		public int DbType
		{
			get
			{
				return _dbType;
			}
			set
			{
				if (value == _dbType)
				{
					return;
				}
				_dbType = value;
				OnPropertyChanged(nameof(DbType));
			}
		}
		public string DefaultValue
		{
			get
			{
				return _defaultValue;
			}
			set
			{
				if (value == _defaultValue)
				{
					return;
				}
				_defaultValue = value;
				OnPropertyChanged(nameof(DefaultValue));
			}
		}
		public string Comments
		{
			get
			{
				return _comments;
			}
			set
			{
				if (value == _comments)
				{
					return;
				}
				_comments = value;
				OnPropertyChanged(nameof(Comments));
			}
		}
	}
}
