/*
 * Declares the plain property classes that Newtonsoft.Json turns into the filing's JSON. A
 * Form10BJson root holds one income-applied object and a list of investments. The income-applied
 * object holds one list per schedule, and each investment carries an investee address and an
 * optional list of share holdings. Every JSON key comes from a JsonProperty attribute, so C# names
 * can change freely but the quoted strings set the output. Properties marked
 * NullValueHandling.Ignore vanish from the output when null; the rest follow the serializer's own
 * null setting.
 */
#region NameSpaces

using System.Windows.Forms;
using System.Collections.Generic;

#endregion

namespace renlevik.Frm10B
{
    #region JsonClasses

    /// <summary>
    /// Main JSon class for the 10B Form
    /// </summary>
    public class Form10BJson
    {
        /// <summary>
        /// No NullValueHandling is given here, so a null value is not dropped; it is written or
        /// skipped according to the serializer's null setting.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("incomeAppliedDetails")]
        public Form10BIncomeAppliedDetails10B Form10bIncomeAppliedDetails { get; set; }
        /// <summary>
        /// An empty list serializes as [], while a null list follows the serializer's null setting;
        /// each element becomes one investment object with its own nested address.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("investments")]
        public List<Form10BInvestmentDetails10B> Form10bInvestmentDetails { get; set; }
	}

    /// <summary>
    /// Form10BJson has no property of this type, so formVersion and schemaVersion never appear
    /// inside the object serialized from Form10BJson.
    /// </summary>
    public class FormDetails10B
    {
        [Newtonsoft.Json.JsonProperty("formVersion")]
        public string FormVersion { get; set; }
        [Newtonsoft.Json.JsonProperty("schemaVersion")]
        public string SchemaVersion { get; set; }
    }

    /// <summary>
    /// Json IncomeApplied class for Form 10B
    /// </summary>
    public class Form10BIncomeAppliedDetails10B
        {
            /// <summary>
            /// Each list becomes one JSON array under its quoted key. C# names and keys differ, for
            /// example the interest array is built from Prevlent rows, so locate a schedule by its
            /// key rather than its class name.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("branches")]
            public List<Form10BApplnIncmBranchesDetails10B> Form10bApplnIncmBranchesDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("contrPaid")]
            public List<Form10BApplnIncmConpaidDetails10B> Form10bApplnIncmConpaidDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("contributionRecv")]
            public List<Form10BApplnIncmConrecvDetails10B> Form10bApplnIncmConrecvDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("dividend")]
            public List<Form10BApplnIncmDivDetails10B> Form10bApplnIncmDivDetails { get; set; }
			/// <summary>
			/// These rows pair a person name with a free-text incomeDetails field instead of
			/// remarks.
			/// </summary>
			[Newtonsoft.Json.JsonProperty("incmpropapp")]
			public List<Form10BApplnIncmIncmpropappDetails10B> Form10bApplnIncmIncmpropappDetails { get; set; }
			[Newtonsoft.Json.JsonProperty("remComp")]
            public List<Form10BApplnIncmRemcompDetails10B> Form10bApplnIncmRemcompDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("interest")]
            public List<Form10BApplnIncmPrevlentDetails10B> Form10bApplnIncmPrevlentDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("payment")]
            public List<Form10BApplnIncmPymtDetails10B> Form10bApplnIncmPymtDetails { get; set; }
            /// <summary>
            /// Like payment rows, these carry only a description and an amount, with no person name
            /// or remarks.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("eligexmptincm")]
            public List<Form10BApplnIncmEligexmptincmDetails10B> Form10bApplnIncmEligexmptincmDetails { get; set; }
        }

        /// <summary>
        /// Json branches class for Form 10B
        /// </summary>
        public class Form10BApplnIncmBranchesDetails10B
        {
            /// <summary>
            /// PerName has no null handling, so a missing name still follows the serializer's null
            /// setting.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("perName")]
            public string PerName { get; set; }
            /// <summary>
            /// As a non-nullable double, the amount is always written, as 0.0 when never set;
            /// Newtonsoft writes whole doubles with a decimal point, so 1500 appears as 1500.0.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
            /// <summary>
            /// Null remarks drop the key, so a row can carry just perName and incomeAmount.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("remarks", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Remarks { get; set; }
        }

        /// <summary>
        /// Json ContraPaid class for Form 10B
        /// </summary>
        public class Form10BApplnIncmConpaidDetails10B
        {
            /// <summary>
            /// Field for field, this matches the branch row shape; the type alone decides nothing,
            /// because the key comes from the list property that holds these rows.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("perName")]
            public string PerName { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
            [Newtonsoft.Json.JsonProperty("remarks", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Remarks { get; set; }
        }

        /// <summary>
        /// Json ContributionRecv class for Form 10B
        /// </summary>
        public class Form10BApplnIncmConrecvDetails10B
        {
            /// <summary>
            /// Same shape again; these rows land under contributionRecv.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("perName")]
            public string PerName { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
            [Newtonsoft.Json.JsonProperty("remarks", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Remarks { get; set; }
        }

        /// <summary>
        /// Json Dividend class for Form 10B
        /// </summary>
        public class Form10BApplnIncmDivDetails10B
        {
            /// <summary>
            /// Same shape; these rows land under dividend.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("perName")]
            public string PerName { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
            [Newtonsoft.Json.JsonProperty("remarks", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Remarks { get; set; }
        }

        /// <summary>
        /// Json remComp class for Form 10B
        /// </summary>
        public class Form10BApplnIncmRemcompDetails10B
        {
            /// <summary>
            /// Same shape; these rows land under remComp.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("perName")]
            public string PerName { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
            [Newtonsoft.Json.JsonProperty("remarks", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Remarks { get; set; }
        }

        /// <summary>
        /// Json Interest class for Form 10B
        /// </summary>
        public class Form10BApplnIncmPrevlentDetails10B
        {
            /// <summary>
            /// Null remarks are dropped here too, while the other three fields of an interest row
            /// are always present.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("remarks", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Remarks { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
            /// <summary>
            /// The rate is written exactly as assigned, so a value set to 7.5 appears as 7.5;
            /// nothing here scales it or converts it to a percentage.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("interestRate")]
            public double InterestRate { get; set; }
            /// <summary>
            /// natureOfSecurity has no null handling, so a missing description is not omitted.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("natureOfSecurity")]
            public string NatureOfSecurity { get; set; }
        }

        /// <summary>
        /// Json Payment class for Form 10B
        /// </summary>
        public class Form10BApplnIncmPymtDetails10B
        {
            /// <summary>
            /// Payment rows hold only a description and an amount, with no person name or remarks.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("incomeDetails")]
            public string IncomeDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
        }

		/// <summary>
		/// Json incmpropapp class for Form 10B
		/// </summary>
	    public class Form10BApplnIncmIncmpropappDetails10B
		{
			[Newtonsoft.Json.JsonProperty("perName")]
			public string PerName { get; set; }
			[Newtonsoft.Json.JsonProperty("incomeAmount")]
			public double IncomeAmount { get; set; }
			[Newtonsoft.Json.JsonProperty("incomeDetails")]
			public string IncomeDetails { get; set; }
		}

        /// <summary>
        /// Json Eligexmptincm class for Form 10B
        /// </summary>
        public class Form10BApplnIncmEligexmptincmDetails10B
        {
            /// <summary>
            /// Exempt-income rows share the payment row shape of description plus amount.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("incomeDetails")]
            public string IncomeDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("incomeAmount")]
            public double IncomeAmount { get; set; }
        }

        /// <summary>
        /// Json InvestmentDetails class for Form 10B
        /// </summary>
        public class Form10BInvestmentDetails10B
        {
            [Newtonsoft.Json.JsonProperty("concernName")]
            public string ConcernName { get; set; }
            /// <summary>
            /// ConcernCompFlag and PrevExcFlag are strings rather than booleans, so whatever text
            /// is assigned is written verbatim.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("concernCompFlag")]
            public string ConcernCompFlag { get; set; }
            /// <summary>
            /// Two separate amounts are always written, each as 0.0 when never set.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("incomeInvstAmount")]
            public double IncomeInvstAmount { get; set; }
            [Newtonsoft.Json.JsonProperty("invstAmount")]
            public double InvstAmount { get; set; }
            /// <summary>
            /// Unlike the share list below, this nested address has no null handling.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("form10bInvesteeAddressComponent")]
            public Form10BInvesteeAddressComponent10B Form10BInvesteeAddressComponent { get; set; }
            /// <summary>
            /// A null list drops the key, but an empty list still writes [].
            /// </summary>
            [Newtonsoft.Json.JsonProperty("form10bInvestmentCompanyDetails", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public List<Form10BInvestmentCompanyDetails10B> Form10BInvestmentCompanyDetails { get; set; }
            [Newtonsoft.Json.JsonProperty("prevExcFlag")]
            public string PrevExcFlag { get; set; }
            /// <summary>
            /// Making these share totals nullable lets a row leave them out: null removes the key,
            /// while 0 is written as 0.0.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("totalEquityShares", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? TotalEquityShares { get; set; }
            [Newtonsoft.Json.JsonProperty("totalPreferentialShares", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? TotalPreferentialShares { get; set; }
            [Newtonsoft.Json.JsonProperty("totalSweatEquityShares", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? TotalSweatEquityShares { get; set; }
        }

        /// <summary>
        /// Json InvesteeAddressComponent class for Form 10B
        /// </summary>
        public class Form10BInvesteeAddressComponent10B
        {
            [Newtonsoft.Json.JsonProperty("addrLine1")]
            public string AddrLine1 { get; set; }
            [Newtonsoft.Json.JsonProperty("addrLine2", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string AddrLine2 { get; set; }
            /// <summary>
            /// Country is a non-nullable int code, so it is always written, as 0 when never set.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("country")]
            public int Country { get; set; }
            /// <summary>
            /// District, locality, pincode and postOffice are numeric, and the foreign fields are
            /// their string counterparts. Whichever group is left null is dropped, so one address
            /// type can describe either kind of address.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("district", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? District { get; set; }
            [Newtonsoft.Json.JsonProperty("foreignDistrict", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string ForeignDistrict { get; set; }
            [Newtonsoft.Json.JsonProperty("foreignLocality", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string ForeignLocality { get; set; }
            [Newtonsoft.Json.JsonProperty("foreignPostOffice", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string ForeignPostOffice { get; set; }
            [Newtonsoft.Json.JsonProperty("foreignState", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string ForeignState { get; set; }
            [Newtonsoft.Json.JsonProperty("locality", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? Locality { get; set; }
            [Newtonsoft.Json.JsonProperty("pincode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? Pincode { get; set; }
            [Newtonsoft.Json.JsonProperty("postOffice", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public double? PostOffice { get; set; }
            /// <summary>
            /// State is an int? code, unlike the double? codes around it; null drops it.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("state", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public int? State { get; set; }
            /// <summary>
            /// Because it is a string, zipcode is written unchanged, keeping any leading zeros and
            /// letters.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("zipcode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string Zipcode { get; set; }
		}

        /// <summary>
        /// Json InvestmentCompany class for Form 10B
        /// </summary>
        public class Form10BInvestmentCompanyDetails10B
        {
            /// <summary>
            /// sharesNum is a double count and sharesClass an int class code; neither is nullable,
            /// so both are always written.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("sharesNum")]
            public double SharesNum { get; set; }
            [Newtonsoft.Json.JsonProperty("sharesClass")]
            public int SharesClass { get; set; }
        }

        /// <summary>
        /// Json FlagsDetails10B class for Form 10B
        /// </summary>
        public class Form10BFlags
        {
            /// <summary>
            /// With no JsonProperty attributes, this class serializes and deserializes under the
            /// lowercase names id and name.
            /// </summary>
            public string id { get; set; }
            public string name { get; set; }
        }

	/// <summary>
	/// Json Country class
	/// </summary>
	public class Form10BCountry
	{
		/// <summary>
		/// This class has the same id and name shape as Form10BFlags, but its id is an int.
		/// </summary>
		public int id { get; set; }
		public string name { get; set; }
	}
#endregion
}
