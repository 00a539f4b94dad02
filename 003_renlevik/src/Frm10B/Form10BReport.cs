/*
 * Opens the Form 10B JSON that the 10B editor writes (Form10B2021) in the report viewer. Each value
 * goes to the FrmRpt10B argument of the same meaning as it is in the file: flags as their letters,
 * type codes and amounts as numbers turned into text. The income-applied-to-property rows become
 * the dividend-shaped rows that argument takes, with their details as remarks. The file holds no CA
 * address, consultant name, status, UDIN or amount "accumulated", so those reach the report empty.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace renlevik.Frm10B
{
    static class Form10BReport
    {
        internal static FrmRpt10B Open(string path)
        {
            var f = JsonConvert.DeserializeObject<Form10B2021>(File.ReadAllText(path));
            return new FrmRpt10B(f.VerSalut1, f.VerSalut2, f.VerSalut3, f.TrustInst1Flag, f.TrustName, f.TrustPan, f.AccDt,
                f.PlaDt?.ToString(), f.VerPlace, f.AuditDt, f.Comments, f.VerName, f.VerRegNum, null, f.VerFirmRegNum,
                f.PrevYrAmt.ToString(), f.ExpSecFlag, f.PrevDeemRegAmt?.ToString(), f.CharitypartType.ToString(), null,
                f.CharityType.ToString(), f.SetRegAmt.ToString(), f.EligExmptIncmFlag, f.Form10BApplnIncmEligexmptincmDetails,
                f.AddnSetAmt.ToString(), f.DepSecFlag, f.DepSecTxt, f.DeemIncmFlag, f.DeemIncmAmt?.ToString(), f.DeemIncmTxt,
                f.NonCharRegFlag, f.NonCharRegAmt?.ToString(), f.NonCharRegTxt, f.InvstDepFlag, f.InvstDepAmt?.ToString(), f.InvstDepTxt,
                f.NonUtlFlag, f.NonUtlAmt?.ToString(), f.NonUtlTxt, f.PrevLentFlag, f.Form10BApplnIncmPrevlentDetails,
                f.CompChgFlag, f.Form10BApplnIncmCompchgDetails, f.PymtFlag, f.Form10BApplnIncmPymtDetails,
                f.RemCompFlag, f.Form10BApplnIncmRemcompDetails, f.ConPaidFlag, f.Form10BApplnIncmConpaidDetails,
                f.ConRecvFlag, f.Form10BApplnIncmConrecvDetails, f.DivFlag, f.Form10BApplnIncmDivDetails, f.IncmPropAppFlag,
                f.Form10BApplnIncmIncmpropappDetails?.Select(r => new Form10BApplnIncmDivDetails10B { PerName = r.PerName, IncomeAmount = r.IncomeAmount, Remarks = r.IncomeDetails }).ToList(),
                f.Form10BInvestmentDetails, null, null, null);
        }
    }
}
