/*
 * Envelope pairing request metadata with request data; both start null and are only stored, never
 * checked or built here.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class ReturnTdsRequest
    {
		private ReturnTdsRequestMetadata _metadata;

		private ReturnTdsRequestData _data;

		public ReturnTdsRequestMetadata metadata
		{
			get
			{
				return this._metadata;
			}
			set
			{
				this._metadata = value;
			}
		}

		public ReturnTdsRequestData data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = value;
			}
		}
    }
}
