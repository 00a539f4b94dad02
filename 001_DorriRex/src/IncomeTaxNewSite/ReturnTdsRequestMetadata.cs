/*
 * Holds the metadata sent with a withholding-tax return submission, every value a string set and
 * read through plain properties with no checks, so each stays null until assigned.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class ReturnTdsRequestMetadata
    {
		private string _ackId;

		private string _filingType;

		private string _operation;

		private string _refYearType;

		/// <summary>
		/// Kept as a string even though Inprgrsfrm stores its quarter as an int, so a quarter of 2
		/// there must be written here as "2".
		/// </summary>
		private string _financialQtr;

		private string _formName;

		/// <summary>
		/// Also a string, unlike the int refYear of Pndfrm, Inprgrsfrm and Catecfrm, so the caller
		/// converts the number to text.
		/// </summary>
		private string _refYear;

		private string _sn;

		/// <summary>
		/// Stored as given; nothing in this class computes or verifies it.
		/// </summary>
		private string _hash;

		private string _preview;

		/// <summary>
		/// Kept as a plain string; no URL parsing or checking happens on assignment.
		/// </summary>
		private string _returnUrl;

		private string _subMode;

		private string _workList;

		public string ackId
		{
			get
			{
				return this._ackId;
			}
			set
			{
				this._ackId = value;
			}
		}

		public string filingType
		{
			get
			{
				return this._filingType;
			}
			set
			{
				this._filingType = value;
			}
		}

		public string operation
		{
			get
			{
				return this._operation;
			}
			set
			{
				this._operation = value;
			}
		}

		public string refYearType
		{
			get
			{
				return this._refYearType;
			}
			set
			{
				this._refYearType = value;
			}
		}

		public string financialQtr
		{
			get
			{
				return this._financialQtr;
			}
			set
			{
				this._financialQtr = value;
			}
		}

		public string formName
		{
			get
			{
				return this._formName;
			}
			set
			{
				this._formName = value;
			}
		}

		public string refYear
		{
			get
			{
				return this._refYear;
			}
			set
			{
				this._refYear = value;
			}
		}

		public string sn
		{
			get
			{
				return this._sn;
			}
			set
			{
				this._sn = value;
			}
		}

		public string hash
		{
			get
			{
				return this._hash;
			}
			set
			{
				this._hash = value;
			}
		}

		public string preview
		{
			get
			{
				return this._preview;
			}
			set
			{
				this._preview = value;
			}
		}

		public string returnUrl
		{
			get
			{
				return this._returnUrl;
			}
			set
			{
				this._returnUrl = value;
			}
		}

		public string subMode
		{
			get
			{
				return this._subMode;
			}
			set
			{
				this._subMode = value;
			}
		}

		public string workList
		{
			get
			{
				return this._workList;
			}
			set
			{
				this._workList = value;
			}
		}
    }
}
