/*
 * Describes the audit report as plain properties that Newtonsoft.Json maps to and from the
 * authority's JSON keys through JsonProperty attributes. The quoted key strings, not the C# names,
 * are what must match the schema. Form10B2021 is the root object: it holds scalar answers, a
 * nested CreationInfo10B, a FormDetails10B and lists of row objects such as
 * Form10BApplnIncmCompchgDetails10B. No member is marked required, so reading a file with missing
 * keys succeeds and leaves those members at their defaults: null for strings, objects and lists,
 * and 0 for plain doubles. On writing, members marked NullValueHandling.Ignore disappear when
 * null, while the rest are written even when unset.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
namespace renlevik.Frm10B
{
/// <summary>
/// Root object of the JSON, with each property being one top-level key. The schema mixes key
/// casings, such as CreationInfo and Form_Details beside camelCase keys, so each attribute string
/// must be kept exactly as it is.
/// </summary>
public class Form10B2021
{
/// <summary>
/// Dates here are kept as strings, so no format is checked or converted; whatever text the caller
/// sets is written unchanged.
/// </summary>
[Newtonsoft.Json.JsonProperty("accDt", Required = Newtonsoft.Json.Required.Default)]
public string AccDt { get; set; }

[Newtonsoft.Json.JsonProperty("accPlace", Required = Newtonsoft.Json.Required.Default)]
public string AccPlace { get; set; }

/// <summary>
/// Plain double amounts such as this one have no null state. An absent key reads as 0 and an unset
/// value is written as 0, so a real zero cannot be told apart from a missing answer.
/// </summary>
[Newtonsoft.Json.JsonProperty("addnSetAmt", Required = Newtonsoft.Json.Required.Default)]
public double AddnSetAmt { get; set; }

[Newtonsoft.Json.JsonProperty("auditDt", Required = Newtonsoft.Json.Required.Default)]
public string AuditDt { get; set; }

/// <summary>
/// Both type codes are numbers, not strings. A JSON value that cannot be converted to a number
/// makes deserialization throw instead of leaving the default.
/// </summary>
[Newtonsoft.Json.JsonProperty("charitypartType", Required = Newtonsoft.Json.Required.Default)]
public double CharitypartType { get; set; }

[Newtonsoft.Json.JsonProperty("charityType", Required = Newtonsoft.Json.Required.Default)]
public double CharityType { get; set; }

/// <summary>
/// With NullValueHandling.Ignore a null comment is left out of the output entirely rather than
/// written as null; an empty string is still written as "".
/// </summary>
[Newtonsoft.Json.JsonProperty("comments", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public string Comments { get; set; }

[Newtonsoft.Json.JsonProperty("compChgFlag", Required = Newtonsoft.Json.Required.Default)]
public string CompChgFlag { get; set; }

[Newtonsoft.Json.JsonProperty("conPaidFlag", Required = Newtonsoft.Json.Required.Default)]
public string ConPaidFlag { get; set; }

[Newtonsoft.Json.JsonProperty("conRecvFlag", Required = Newtonsoft.Json.Required.Default)]
public string ConRecvFlag { get; set; }

/// <summary>
/// When this is null the whole CreationInfo key is omitted; when it is present, all five of its
/// string members are written.
/// </summary>
[Newtonsoft.Json.JsonProperty("CreationInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public renlevik.Frm10B.CreationInfo10B CreationInfo { get; set; }

/// <summary>
/// Amount, flag and text for the same item form a set. The flag is always written, while the
/// nullable amount and text are omitted when null, so a reader must expect the flag without its
/// amount or text. The same pattern repeats for depSec, invstDep, nonCharReg and nonUtl.
/// </summary>
[Newtonsoft.Json.JsonProperty("deemIncmAmt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public double? DeemIncmAmt { get; set; }

[Newtonsoft.Json.JsonProperty("deemIncmFlag", Required = Newtonsoft.Json.Required.Default)]
public string DeemIncmFlag { get; set; }

[Newtonsoft.Json.JsonProperty("deemIncmTxt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public string DeemIncmTxt { get; set; }

[Newtonsoft.Json.JsonProperty("depSecFlag", Required = Newtonsoft.Json.Required.Default)]
public string DepSecFlag { get; set; }

[Newtonsoft.Json.JsonProperty("depSecTxt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public string DepSecTxt { get; set; }

[Newtonsoft.Json.JsonProperty("divFlag", Required = Newtonsoft.Json.Required.Default)]
public string DivFlag { get; set; }

[Newtonsoft.Json.JsonProperty("eligExmptIncmFlag", Required = Newtonsoft.Json.Required.Default)]
public string EligExmptIncmFlag { get; set; }

[Newtonsoft.Json.JsonProperty("expSecFlag", Required = Newtonsoft.Json.Required.Default)]
public string ExpSecFlag { get; set; }

[Newtonsoft.Json.JsonProperty("incmPropAppFlag", Required = Newtonsoft.Json.Required.Default)]
public string IncmPropAppFlag { get; set; }

[Newtonsoft.Json.JsonProperty("invstDepAmt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public double? InvstDepAmt { get; set; }

[Newtonsoft.Json.JsonProperty("invstDepFlag", Required = Newtonsoft.Json.Required.Default)]
public string InvstDepFlag { get; set; }

[Newtonsoft.Json.JsonProperty("invstDepTxt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public string InvstDepTxt { get; set; }

[Newtonsoft.Json.JsonProperty("nonCharRegAmt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public double? NonCharRegAmt { get; set; }

[Newtonsoft.Json.JsonProperty("nonCharRegFlag", Required = Newtonsoft.Json.Required.Default)]
public string NonCharRegFlag { get; set; }

[Newtonsoft.Json.JsonProperty("nonCharRegTxt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public string NonCharRegTxt { get; set; }

[Newtonsoft.Json.JsonProperty("nonUtlAmt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public double? NonUtlAmt { get; set; }

[Newtonsoft.Json.JsonProperty("nonUtlFlag", Required = Newtonsoft.Json.Required.Default)]
public string NonUtlFlag { get; set; }

[Newtonsoft.Json.JsonProperty("nonUtlTxt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public string NonUtlTxt { get; set; }

/// <summary>
/// Unlike the other date members this is a nullable double, so the JSON must carry a number or null
/// here. A text value that is not numeric fails to convert and stops deserialization.
/// </summary>
[Newtonsoft.Json.JsonProperty("plaDt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public double? PlaDt { get; set; }

[Newtonsoft.Json.JsonProperty("prevDeemRegAmt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public double? PrevDeemRegAmt { get; set; }

[Newtonsoft.Json.JsonProperty("prevLentFlag", Required = Newtonsoft.Json.Required.Default)]
public string PrevLentFlag { get; set; }

[Newtonsoft.Json.JsonProperty("prevYrAmt", Required = Newtonsoft.Json.Required.Default)]
public double PrevYrAmt { get; set; }

[Newtonsoft.Json.JsonProperty("pymtFlag", Required = Newtonsoft.Json.Required.Default)]
public string PymtFlag { get; set; }

[Newtonsoft.Json.JsonProperty("remCompFlag", Required = Newtonsoft.Json.Required.Default)]
public string RemCompFlag { get; set; }

[Newtonsoft.Json.JsonProperty("setRegAmt", Required = Newtonsoft.Json.Required.Default)]
public double SetRegAmt { get; set; }

/// <summary>
/// Totals are stored as set; nothing in this class checks them against the row lists such as
/// Form10BInvestmentDetails. For example, rows of 100 and 250 do not fill in 350 here, so keeping
/// the totals consistent is up to the caller.
/// </summary>
[Newtonsoft.Json.JsonProperty("totIncmInvstAmt", Required = Newtonsoft.Json.Required.Default)]
public double TotIncmInvstAmt { get; set; }

[Newtonsoft.Json.JsonProperty("totInvstAmt", Required = Newtonsoft.Json.Required.Default)]
public double TotInvstAmt { get; set; }

/// <summary>
/// Each numbered flag is a separate property matched by its own key text. Order in the JSON does
/// not matter when reading, and trustInst10Flag is unrelated to trustInst1Flag despite the shared
/// prefix.
/// </summary>
[Newtonsoft.Json.JsonProperty("trustInst10Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst10Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst1Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst1Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst2Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst2Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst3Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst3Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst4Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst4Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst5Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst5Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst6Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst6Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst7Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst7Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst8Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst8Flag { get; set; }

[Newtonsoft.Json.JsonProperty("trustInst9Flag", Required = Newtonsoft.Json.Required.Default)]
public string TrustInst9Flag { get; set; }

/// <summary>
/// Plain strings with no length or pattern checks; any validation of TrustPan has to happen before
/// serializing.
/// </summary>
[Newtonsoft.Json.JsonProperty("trustName", Required = Newtonsoft.Json.Required.Default)]
public string TrustName { get; set; }

[Newtonsoft.Json.JsonProperty("trustPan", Required = Newtonsoft.Json.Required.Default)]
public string TrustPan { get; set; }

/// <summary>
/// The ver group has no Ignore setting, so under default serializer settings each unset member is
/// written as a null key rather than dropped.
/// </summary>
[Newtonsoft.Json.JsonProperty("verDt", Required = Newtonsoft.Json.Required.Default)]
public string VerDt { get; set; }

[Newtonsoft.Json.JsonProperty("verFirmRegNum", Required = Newtonsoft.Json.Required.Default)]
public string VerFirmRegNum { get; set; }

[Newtonsoft.Json.JsonProperty("verName", Required = Newtonsoft.Json.Required.Default)]
public string VerName { get; set; }

[Newtonsoft.Json.JsonProperty("verPlace", Required = Newtonsoft.Json.Required.Default)]
public string VerPlace { get; set; }

[Newtonsoft.Json.JsonProperty("verRegNum", Required = Newtonsoft.Json.Required.Default)]
public string VerRegNum { get; set; }

[Newtonsoft.Json.JsonProperty("verSalut1", Required = Newtonsoft.Json.Required.Default)]
public string VerSalut1 { get; set; }

[Newtonsoft.Json.JsonProperty("verSalut2", Required = Newtonsoft.Json.Required.Default)]
public string VerSalut2 { get; set; }

[Newtonsoft.Json.JsonProperty("verSalut3", Required = Newtonsoft.Json.Required.Default)]
public string VerSalut3 { get; set; }

/// <summary>
/// For the row lists, a null list drops its key from the output, while an empty list is written as
/// []. After reading, a list whose key was missing stays null, so callers must null-check before
/// iterating or adding rows.
/// </summary>
[Newtonsoft.Json.JsonProperty("form10bApplnIncmCompchgDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmCompchgDetails10B> Form10BApplnIncmCompchgDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmConpaidDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmConpaidDetails10B> Form10BApplnIncmConpaidDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmConrecvDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmConrecvDetails10B> Form10BApplnIncmConrecvDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmDivDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmDivDetails10B> Form10BApplnIncmDivDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmEligexmptincmDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmEligexmptincmDetails10B> Form10BApplnIncmEligexmptincmDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmIncmpropappDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmIncmpropappDetails10B> Form10BApplnIncmIncmpropappDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmPrevlentDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmPrevlentDetails10B> Form10BApplnIncmPrevlentDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmPymtDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmPymtDetails10B> Form10BApplnIncmPymtDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bApplnIncmRemcompDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BApplnIncmRemcompDetails10B> Form10BApplnIncmRemcompDetails { get; set; }

[Newtonsoft.Json.JsonProperty("form10bInvestmentDetails", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public System.Collections.Generic.List<renlevik.Frm10B.Form10BInvestmentDetails10B> Form10BInvestmentDetails { get; set; }

/// <summary>
/// Serialized under the key Form_Details with an underscore, unlike the camelCase keys around it.
/// Renaming the property is harmless, but the key string must stay as it is.
/// </summary>
[Newtonsoft.Json.JsonProperty("Form_Details", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
public renlevik.Frm10B.FormDetails10B FormDetails { get; set; }
}

/// <summary>
/// Every member here is a string with no Ignore setting, so with default serializer settings unset
/// values appear in the output as keys holding null.
/// </summary>
public class CreationInfo10B
{
[Newtonsoft.Json.JsonProperty("IntermediaryCity", Required = Newtonsoft.Json.Required.Default)]
public string IntermediaryCity { get; set; }

[Newtonsoft.Json.JsonProperty("JSONCreatedBy", Required = Newtonsoft.Json.Required.Default)]
public string JsonCreatedBy { get; set; }

/// <summary>
/// These keys use upper-case prefixes such as JSON and SW. Reading still matches them
/// case-insensitively as a fallback, but writing always uses exactly this text.
/// </summary>
[Newtonsoft.Json.JsonProperty("JSONCreationDate", Required = Newtonsoft.Json.Required.Default)]
public string JsonCreationDate { get; set; }

[Newtonsoft.Json.JsonProperty("SWCreatedBy", Required = Newtonsoft.Json.Required.Default)]
public string SwCreatedBy { get; set; }

[Newtonsoft.Json.JsonProperty("SWVersionNo", Required = Newtonsoft.Json.Required.Default)]
public string SwVersionNo { get; set; }
}

/// <summary>
/// One row of the compchg list, a text paired with an amount. A list of two rows is written as an
/// array of two objects, each with incomeDetails and incomeAmount.
/// </summary>
public class Form10BApplnIncmCompchgDetails10B
{
[Newtonsoft.Json.JsonProperty("incomeDetails", Required = Newtonsoft.Json.Required.Default)]
public string IncomeDetails { get; set; }

/// <summary>
/// Non-nullable, so a row read without incomeAmount gets 0. A sum over rows of 1500 and one with
/// the key missing gives 1500, treating the missing amount as zero.
/// </summary>
[Newtonsoft.Json.JsonProperty("incomeAmount", Required = Newtonsoft.Json.Required.Default)]
public double IncomeAmount { get; set; }
}

    
}
