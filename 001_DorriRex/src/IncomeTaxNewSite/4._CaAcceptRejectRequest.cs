/*
 * Holds a chartered accountant's accept-or-reject reply to a client's request as a flat set of
 * properties whose lowerCamel names match JSON keys.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class CaAcceptRejectRequestClass
    {
        public Header header { get; set; }       
        public string serviceName { get; set; }
        public string userId { get; set; }
        public string action { get; set; }
        public string workflowType { get; set; }
        public string submitTransactId { get; set; }
        /// <summary>
        /// processId and wfTaskId are int, so an unset value goes out as 0 rather than being left
        /// out.
        /// </summary>
        public int processId { get; set; }
        public string actionDate { get; set; }
        public string wfData { get; set; }
        public int wfTaskId { get; set; }
        public string formName { get; set; }
        public string userData { get; set; }
        public string reportEntityEmail { get; set; }
        public string wfCode { get; set; }
        public string refNum { get; set; }
        public string referenceYear { get; set; }
        public string reportEntityName { get; set; }
        public string reportEntityPh { get; set; }
        /// <summary>
        /// userComment is typed object, so it can carry a value of any type, or null, as it is.
        /// </summary>
        public object userComment { get; set; }
        public string repAssesseeEmail { get; set; }
    }
}
