/*
 * Describes one sub-sector choice as strings: a sector foreign key, a checkbox value, the sector,
 * the sub-sector and a subSectorTemp value. It is stored inside the list of Form10icsectordetails.
 */
namespace DorriRex.IncomeTaxNewSite
{
	public class Form10icsubsectordetails
	{
		private string _form10ICSectorFK;

		private string _selectedCheckbox2;

		private string _sector;

		private string _subSector;

		/// <summary>
		/// All five fields are strings and default to null. There is no logic tying subSectorTemp
		/// to subSector.
		/// </summary>
		private string _subSectorTemp;

		public string form10ICSectorFK
		{
			get
			{
				return _form10ICSectorFK;
			}
			set
			{
				_form10ICSectorFK = value;
			}
		}

		public string selectedCheckbox2
		{
			get
			{
				return _selectedCheckbox2;
			}
			set
			{
				_selectedCheckbox2 = value;
			}
		}

		public string sector
		{
			get
			{
				return _sector;
			}
			set
			{
				_sector = value;
			}
		}

		public string subSector
		{
			get
			{
				return _subSector;
			}
			set
			{
				_subSector = value;
			}
		}

		public string subSectorTemp
		{
			get
			{
				return _subSectorTemp;
			}
			set
			{
				_subSectorTemp = value;
			}
		}
	}
}
