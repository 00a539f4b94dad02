/*
 * Holds one pending form listing as plain get/set properties over private fields, with no
 * validation, defaults or logic, so every value is exactly what the caller last assigned.
 */
namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Every string property stays null until assigned, so callers reading a listing that was only
    /// partly filled must handle null rather than an empty string.
    /// </summary>
    public class Pndfrm
    {
        public string assttYr { get; set; }
		private string _formName;

		private string _formShortName;

		private string _formDesc;

		private string _formCd;

		private string _filingTypeCd;

		/// <summary>
		/// Unlike the string fields, this int defaults to 0 when never set, so a zero year looks
		/// the same as a missing one.
		/// </summary>
		private int _refYear;

		private string _refYearType;

		private string _chapterDesc;

		private string _sts;

		private string _sbtTo;

		/// <summary>
		/// Kept as a raw string; nothing here parses or checks it as a date, so any format the
		/// caller supplies is stored unchanged.
		/// </summary>
		private string _sbtDt;

		private string _caMamNo;

		private string _docId;

		private string _mapId;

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

		public string formShortName
		{
			get
			{
				return this._formShortName;
			}
			set
			{
				this._formShortName = value;
			}
		}

		public string formDesc
		{
			get
			{
				return this._formDesc;
			}
			set
			{
				this._formDesc = value;
			}
		}

		public string formCd
		{
			get
			{
				return this._formCd;
			}
			set
			{
				this._formCd = value;
			}
		}

		public string filingTypeCd
		{
			get
			{
				return this._filingTypeCd;
			}
			set
			{
				this._filingTypeCd = value;
			}
		}

		public int refYear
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

		public string chapterDesc
		{
			get
			{
				return this._chapterDesc;
			}
			set
			{
				this._chapterDesc = value;
			}
		}

		public string sts
		{
			get
			{
				return this._sts;
			}
			set
			{
				this._sts = value;
			}
		}

		public string sbtTo
		{
			get
			{
				return this._sbtTo;
			}
			set
			{
				this._sbtTo = value;
			}
		}

		public string sbtDt
		{
			get
			{
				return this._sbtDt;
			}
			set
			{
				this._sbtDt = value;
			}
		}

		public string caMamNo
		{
			get
			{
				return this._caMamNo;
			}
			set
			{
				this._caMamNo = value;
			}
		}

		public string docId
		{
			get
			{
				return this._docId;
			}
			set
			{
				this._docId = value;
			}
		}

		public string mapId
		{
			get
			{
				return this._mapId;
			}
			set
			{
				this._mapId = value;
			}
		}
    }
}
