/*
 * Holds one registered address as plain get/set properties with no checks: two free-text address
 * lines plus integer codes for country, pincode, post office, locality, district and state. The
 * same five coded names, apart from pincode, appear as int-keyed dictionaries in the child-data
 * address classes.
 */
namespace DorriRex.IncomeTaxNewSite
{
	public class Form10icregisteredaddress
	{
		private int _country;

		private string _addrLine1;

		private string _addrLine2;

		/// <summary>
		/// An int keeps no leading zeros, so any code that starts with zero loses them here. An int
		/// that is never set reads back as 0.
		/// </summary>
		private int _pincode;

		private int _postOffice;

		private int _locality;

		/// <summary>
		/// The integer code fields all default to 0 when never assigned, so 0 cannot be told apart
		/// from an unset value.
		/// </summary>
		private int _district;

		private int _state;

		public int country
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

		public string addrLine1
		{
			get
			{
				return _addrLine1;
			}
			set
			{
				_addrLine1 = value;
			}
		}

		public string addrLine2
		{
			get
			{
				return _addrLine2;
			}
			set
			{
				_addrLine2 = value;
			}
		}

		public int pincode
		{
			get
			{
				return _pincode;
			}
			set
			{
				_pincode = value;
			}
		}

		public int postOffice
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

		public int locality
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

		public int district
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

		public int state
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
