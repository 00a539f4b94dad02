using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// Holds int-keyed lookup tables for country, post office, locality, district and state. Their
	/// names match the integer fields of Form10icregisteredaddress. There is no table for pincode
	/// or for the address lines.
	/// </summary>
	public class Form10IcPdfRequestDataChilddataForm10icprincipaladdress
	{
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, while the indexer setter silently overwrites
		/// the old value. Each table is null until it is assigned.
		/// </summary>
		private Dictionary<int, string> _country;

		private Dictionary<int, string> _postOffice;

		private Dictionary<int, string> _locality;

		private Dictionary<int, string> _district;

		private Dictionary<int, string> _state;

		public Dictionary<int, string> country
		{
			get
			{
				return _country;
			}
			set
			{
				_country = value;
			}
		}

		public Dictionary<int, string> postOffice
		{
			get
			{
				return _postOffice;
			}
			set
			{
				_postOffice = value;
			}
		}

		public Dictionary<int, string> locality
		{
			get
			{
				return _locality;
			}
			set
			{
				_locality = value;
			}
		}

		public Dictionary<int, string> district
		{
			get
			{
				return _district;
			}
			set
			{
				_district = value;
			}
		}

		public Dictionary<int, string> state
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
			}
		}
	}
}
