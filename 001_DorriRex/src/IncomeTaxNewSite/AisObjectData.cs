/*
 * Holds a taxpayer's activity history as a chain of plain property bags. AisObjectData wraps one
 * history object, whose single array property holds the entries, and each entry points to a
 * description that can carry a file record. Every property is a bare get/set over a private field,
 * with no validation or defaults. Any level left unset stays null, so callers must null-check each
 * step down the chain before reading a file's name, path or size.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class AisObjectData
    {
        private AisObjectDataActivityhistory _activityHistory;
        public AisObjectDataActivityhistory activityHistory
        {
            get { return _activityHistory; }
            set { _activityHistory = value; }
        }
    }

    public class AisObjectDataActivityhistory
    {
        private ActivityhistoryArr[] _activityArr;
        /// <summary>
        /// A name-based serializer such as Newtonsoft.Json matches this property name by default,
        /// not the backing field _activityArr. Only a key spelled like this property fills the
        /// array; with any other key it stays null.
        /// </summary>
        public ActivityhistoryArr[] _09112021
        {
            get { return _activityArr; }
            set { _activityArr = value; }
        }
    }

    public class ActivityhistoryArr
    {
        public string formType { get; set; }
        public string statusInformation { get; set; }
        public string financialYear { get; set; }
        public string fileName { get; set; }

        private string _createDate;
        private string _time;
        private string _activityType;
        private string _activityCategory;
        private ActivityhistoryArrDescription _description;
        /// <summary>
        /// Unlike the string fields, this long cannot be null, so an absent reference reads as 0
        /// and cannot be told apart from a real zero.
        /// </summary>
        private long _referenceId;
        private string _pan;
        private string _fullName;
        private string _source;
        private string _sourceType;

        public string createDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }

        public string time
        {
            get { return _time; }
            set { _time = value; }
        }

        public string activityType
        {
            get { return _activityType; }
            set { _activityType = value; }
        }

        public string activityCategory
        {
            get { return _activityCategory; }
            set { _activityCategory = value; }
        }

        public ActivityhistoryArrDescription description
        {
            get { return _description; }
            set { _description = value; }
        }

        public long referenceId
        {
            get { return _referenceId; }
            set { _referenceId = value; }
        }

        public string pan
        {
            get { return _pan; }
            set { _pan = value; }
        }

        public string fullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        public string source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string sourceType
        {
            get { return _sourceType; }
            set { _sourceType = value; }
        }

    }

    public class ActivityhistoryArrDescription
    {

        private string _summary;

        private List<string> _detail;

        /// <summary>
        /// Typed as object so any shape fits. With Newtonsoft.Json defaults a nested object lands
        /// as a JObject and a scalar as a primitive, so callers must check the runtime type before
        /// use.
        /// </summary>
        private object _metadata;

        private AisFile _file;

        public string summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        public List<string> detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        public object metadata
        {
            get { return _metadata; }
            set { _metadata = value; }
        }

        public AisFile file
        {
            get { return _file; }
            set { _file = value; }
        }

    }

    public class AisFile
    {
        private string _name;
        private string _path;
        /// <summary>
        /// Size is kept as a string, so it must be parsed before any numeric comparison or
        /// arithmetic.
        /// </summary>
        private string _size;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string path
        {
            get { return _path; }
            set { _path = value; }
        }

        public string size
        {
            get { return _size; }
            set { _size = value; }
        }

    }
}
