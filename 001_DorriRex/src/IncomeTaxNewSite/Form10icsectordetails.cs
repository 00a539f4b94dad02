/*
 * Describes one sector choice. It holds string keys, a checkbox value and the sector text, along
 * with a list of the sub-sector entries under that sector. Every member is a plain auto-style
 * property with no checks.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
	public class Form10icsectordetails
	{
		private string _form10ICSectorPK;

		private string _form10ICDtlsFK;

		private string _selectedCheckbox1;

		private string _sector;

		/// <summary>
		/// This list is never created here, so it stays null until it is assigned. Code that adds
		/// to it or loops over it must set it first.
		/// </summary>
		private List<Form10icsubsectordetails> _form10icSubSectorDetails;

		/// <summary>
		/// Sub-sector entries carry a form10ICSectorFK string. Nothing in this class checks that it
		/// matches this value.
		/// </summary>
		public string form10ICSectorPK
		{
			get
			{
				return _form10ICSectorPK;
			}
			set
			{
				_form10ICSectorPK = value;
			}
		}

		public string form10ICDtlsFK
		{
			get
			{
				return _form10ICDtlsFK;
			}
			set
			{
				_form10ICDtlsFK = value;
			}
		}

		public string selectedCheckbox1
		{
			get
			{
				return _selectedCheckbox1;
			}
			set
			{
				_selectedCheckbox1 = value;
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

		public List<Form10icsubsectordetails> form10icSubSectorDetails
		{
			get
			{
				return _form10icSubSectorDetails;
			}
			set
			{
				_form10icSubSectorDetails = value;
			}
		}
	}
}
