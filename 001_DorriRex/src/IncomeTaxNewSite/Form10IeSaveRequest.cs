namespace DorriRex.IncomeTaxNewSite
{
	/// <summary>
	/// Pairs a metadata block with a data body for a save request. Both are null until they are
	/// assigned.
	/// </summary>
	public class Form10IeSaveRequest
	{
		private Form10IeSaveRequestMetadata _metadata;

		private Form10IeSaveRequestData _data;

		public Form10IeSaveRequestMetadata metadata
		{
			get
			{
				return _metadata;
			}
			set
			{
				_metadata = value;
			}
		}

		public Form10IeSaveRequestData data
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
	}
}
