using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// This type has the same five int-keyed tables as the principal-address type. The two share no
	/// base type, so a value of one cannot be passed where the other is expected.
	/// </summary>
	public class Form10IcPdfRequestDataChilddataForm10icregisteredaddress
	{
		/// <summary>
		/// A missing key makes the indexer throw, so use TryGetValue when a code may not be
		/// present.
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
