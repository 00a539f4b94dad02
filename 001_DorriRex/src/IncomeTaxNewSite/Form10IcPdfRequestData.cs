namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// Forms the body used to ask for a printable form. It holds two status and name strings, the
	/// Form10IcSaveRequestData body, and two sets of lookup tables: the label lists and the
	/// child-data address tables.
	/// </summary>
	public class Form10IcPdfRequestData
	{
		private string _formStatus;

		private string _formName;

		/// <summary>
		/// This is the same type as the save request body, so what is saved can be reused here as
		/// it stands.
		/// </summary>
		private Form10IcSaveRequestData _data;

		private Form10IcPdfRequestDataList _list;

		private Form10IcPdfRequestDataChilddata _childData;

		public string formStatus
		{
			get
			{
				return _formStatus;
			}
			set
			{
				_formStatus = value;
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

		public Form10IcSaveRequestData data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		public Form10IcPdfRequestDataList list
		{
			get
			{
				return _list;
			}
			set
			{
				_list = value;
			}
		}

		public Form10IcPdfRequestDataChilddata childData
		{
			get
			{
				return _childData;
			}
			set
			{
				_childData = value;
			}
		}
	}
}
