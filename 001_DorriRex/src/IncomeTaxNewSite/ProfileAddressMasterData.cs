/*
 * Groups the lookup lists used to fill in an address: localities, districts, states and post
 * offices, each a list of code-and-name pairs. The four item classes share one shape, an int code
 * plus a string label, and none refers to another. Nothing here links a post office to its
 * district or a district to its state. All members are plain get/set wrappers with no checks.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class ProfileAddressMasterData
    {
        /// <summary>
        /// The four list fields stay null until assigned, so an absent list reads as null rather
        /// than empty. Callers that iterate any of them must test for null first.
        /// </summary>
        private System.Collections.Generic.List<LocalityData> localityDataField;
        private System.Collections.Generic.List<DistrictData> districtDataField;
        private System.Collections.Generic.List<StateData> stateDataField;
        private System.Collections.Generic.List<PostOfficeData> postOfficeDataField;

        public System.Collections.Generic.List<LocalityData> localityData
        {
            get
            {
                return localityDataField;
            }
            set
            {
                localityDataField = value;
            }
        }

        public System.Collections.Generic.List<DistrictData> districtData
        {
            get
            {
                return districtDataField;
            }
            set
            {
                districtDataField = value;
            }
        }

        public System.Collections.Generic.List<StateData> stateData
        {
            get
            {
                return stateDataField;
            }
            set
            {
                stateDataField = value;
            }
        }

        public System.Collections.Generic.List<PostOfficeData> postOfficeData
        {
            get
            {
                return postOfficeDataField;
            }
            set
            {
                postOfficeDataField = value;
            }
        }

    }

    public class LocalityData
    {
        /// <summary>
        /// An unset int code reads 0, the default for int, so a missing code cannot be told apart
        /// from a real code of 0.
        /// </summary>
        private int locality_cdField;

        private string locality_nameField;

        public int locality_cd
        {
            get
            {
                return locality_cdField;
            }
            set
            {
                locality_cdField = value;
            }
        }

        public string locality_name
        {
            get
            {
                return locality_nameField;
            }
            set
            {
                locality_nameField = value;
            }
        }
    }


    public class DistrictData
    {
        private int district_cdField;

        /// <summary>
        /// The label is named desc here and in StateData, but name in LocalityData and
        /// PostOfficeData, so code reading labels has to use the matching member for each type.
        /// </summary>
        private string district_descField;

        public int district_cd
        {
            get
            {
                return district_cdField;
            }
            set
            {
                district_cdField = value;
            }
        }

        public string district_desc
        {
            get
            {
                return district_descField;
            }
            set
            {
                district_descField = value;
            }
        }
    }


    public class StateData
    {
        private int state_cdField;

        private string state_descField;

        public int state_cd
        {
            get
            {
                return state_cdField;
            }
            set
            {
                state_cdField = value;
            }
        }

        public string state_desc
        {
            get
            {
                return state_descField;
            }
            set
            {
                state_descField = value;
            }
        }
    }


    /// <summary>
    /// Like the other lookup types it stores no parent code, so this list alone cannot be narrowed
    /// to one district or locality.
    /// </summary>
    public class PostOfficeData
    {
        private int post_office_cdField;

        private string post_office_nameField;

        public int post_office_cd
        {
            get
            {
                return post_office_cdField;
            }
            set
            {
                post_office_cdField = value;
            }
        }

        public string post_office_name
        {
            get
            {
                return post_office_nameField;
            }
            set
            {
                post_office_nameField = value;
            }
        }
    }

}
