namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// Joins the principal-address and registered-address lookup tables into a single object. Both
	/// references default to null.
	/// </summary>
	public class Form10IcPdfRequestDataChilddata
	{
		private Form10IcPdfRequestDataChilddataForm10icprincipaladdress _form10icPrincipalAddress;

		private Form10IcPdfRequestDataChilddataForm10icregisteredaddress _form10icRegisteredAddress;

		public Form10IcPdfRequestDataChilddataForm10icprincipaladdress form10icPrincipalAddress
		{
			get
			{
				return _form10icPrincipalAddress;
			}
			set
			{
				_form10icPrincipalAddress = value;
			}
		}

		public Form10IcPdfRequestDataChilddataForm10icregisteredaddress form10icRegisteredAddress
		{
			get
			{
				return _form10icRegisteredAddress;
			}
			set
			{
				_form10icRegisteredAddress = value;
			}
		}
	}
}
