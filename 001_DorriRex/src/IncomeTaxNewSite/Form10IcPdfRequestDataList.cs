using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// Groups four string-to-string lookup tables: sector, sub-sector, isCompanyIfsc and
	/// whetherExercisedinForm10Ib. Each one starts out null.
	/// </summary>
	public class Form10IcPdfRequestDataList
	{
		/// <summary>
		/// A Dictionary indexer throws KeyNotFoundException for a missing key. Look values up with
		/// TryGetValue when a key may be absent.
		/// </summary>
		private Dictionary<string, string> _sector;

		private Dictionary<string, string> _subSector;

		private Dictionary<string, string> _isCompanyIfsc;

		/// <summary>
		/// Dictionary&lt;string, string&gt; compares keys by ordinal, case-sensitive equality by
		/// default.
		/// </summary>
		private Dictionary<string, string> _whetherExercisedinForm10Ib;

		public Dictionary<string, string> sector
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

		public Dictionary<string, string> subSector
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

		public Dictionary<string, string> isCompanyIfsc
		{
			get
			{
				return _isCompanyIfsc;
			}
			set
			{
				_isCompanyIfsc = value;
			}
		}

		public Dictionary<string, string> whetherExercisedinForm10Ib
		{
			get
			{
				return _whetherExercisedinForm10Ib;
			}
			set
			{
				_whetherExercisedinForm10Ib = value;
			}
		}
	}
}
