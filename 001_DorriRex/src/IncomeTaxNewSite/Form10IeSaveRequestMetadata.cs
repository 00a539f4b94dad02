namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// Holds the metadata strings sent with a save request. These cover filing type, reference year
	/// type, financial quarter, operation, sub-mode, form name, sn, preview, return URL, ack id,
	/// work list and hash. refYear is the only int. Every property is a plain get/set with no
	/// checks, so any value the caller gives is kept as it stands.
	/// </summary>
	public class Form10IeSaveRequestMetadata
	{
		private string _filingType;

		private string _refYearType;

		private string _financialQtr;

		/// <summary>
		/// refYear reads as 0 when never set. Every string field reads as null instead.
		/// </summary>
		private int _refYear;

		private string _operation;

		private string _subMode;

		private string _formName;

		private string _sn;

		private string _preview;

		private string _returnUrl;

		private string _ackId;

		private string _workList;

		/// <summary>
		/// The value is stored exactly as given. Nothing in this class computes or checks it.
		/// </summary>
		private string _hash;

		public string filingType
		{
			get
			{
				return _filingType;
			}
			set
			{
				_filingType = value;
			}
		}

		public string refYearType
		{
			get
			{
				return _refYearType;
			}
			set
			{
				_refYearType = value;
			}
		}

		public string financialQtr
		{
			get
			{
				return _financialQtr;
			}
			set
			{
				_financialQtr = value;
			}
		}

		public int refYear
		{
			get
			{
				return _refYear;
			}
			set
			{
				_refYear = value;
			}
		}

		public string operation
		{
			get
			{
				return _operation;
			}
			set
			{
				_operation = value;
			}
		}

		public string subMode
		{
			get
			{
				return _subMode;
			}
			set
			{
				_subMode = value;
			}
		}

		public string formName
		{
			get
			{
				return _formName;
			}
			set
			{
				_formName = value;
			}
		}

		public string sn
		{
			get
			{
				return _sn;
			}
			set
			{
				_sn = value;
			}
		}

		public string preview
		{
			get
			{
				return _preview;
			}
			set
			{
				_preview = value;
			}
		}

		public string returnUrl
		{
			get
			{
				return _returnUrl;
			}
			set
			{
				_returnUrl = value;
			}
		}

		public string ackId
		{
			get
			{
				return _ackId;
			}
			set
			{
				_ackId = value;
			}
		}

		public string workList
		{
			get
			{
				return _workList;
			}
			set
			{
				_workList = value;
			}
		}

		public string hash
		{
			get
			{
				return _hash;
			}
			set
			{
				_hash = value;
			}
		}
	}
}
