/*
 * Plain string record for one filed return. Each property reads and writes only its own backing
 * field, with no checks or conversion.
 */
namespace DorriRex
{
    internal class ItrList
    {
        /// <summary>
        /// All fields start null until set, and any value, including null or empty, is stored as
        /// given.
        /// </summary>
        private string _assttYr;
        private string _itrForm;
        private string _filingType;
        private string _filingDt;
        private string _ackNo;
        private string _rcptNo;
        private string _status;

        public string AssttYr
        {
            get => _assttYr;
            set => _assttYr = value;
        }

        public string ItrForm
        {
            get => _itrForm;
            set => _itrForm = value;
        }

        public string FilingType
        {
            get => _filingType;
            set => _filingType = value;
        }

        public string FilingDt
        {
            get => _filingDt;
            set => _filingDt = value;
        }

        public string AckNo
        {
            get => _ackNo;
            set => _ackNo = value;
        }

        public string RcptNo
        {
            get => _rcptNo;
            set => _rcptNo = value;
        }

        public string Status
        {
            get => _status;
            set => _status = value;
        }
    }
}
