/*
 * Opens a Form 10BB XML file for the report viewer and the PDF. Read deserializes the file into the
 * FORM10BB classes of Form10BB.cs; Report hands its values to FrmRpt10BB's constructor. The wording
 * follows genPdf: an IWe1 of exactly "1" gives I, my and me, anything else We, our and us. The XML
 * holds no consultant name, status or UDIN, so those reach the report empty.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace renlevik.Frm10BB
{
    static class Form10BBFile
    {
        internal static FORM10BB Read(string path)
        {
            using (var stream = File.OpenRead(path))
                return (FORM10BB)new XmlSerializer(typeof(FORM10BB)).Deserialize(stream);
        }

        internal static FrmRpt10BB Report(FORM10BB frm)
        {
            var p1 = frm.Declaration.Point1;
            var p2 = frm.Declaration.Point2;
            var p3 = frm.Declaration.Point3;
            var a = frm.Annexture.partA;
            bool one = p1.IWe1 == "1";
            return new FrmRpt10BB(one ? "I" : "We", one ? "my" : "our", one ? "me" : "us", p1.AcctPrepr.ToShortDateString(),
                p1.TrustName, p1.TrustPAN, p2.HeadOfficeLocation, p2.BranchLocation, p3.placeofSign, p3.dateofSign.ToShortDateString(),
                p3.Comments, p3.Name, p3.MemberShpNo, p3.CAAddress, p3.FirmRegNum, a.Address.FlatDoorBuildng, a.Address.Premises,
                a.Address.Street, a.Address.Area, a.Address.Town, a.Address.State, a.Address.Pincode, a.AssYear, a.SubClause,
                a.Notification?.ToList(), frm, frm.Annexture.partC.OthervoluntryContribnDtl?.ToList(), null, null, null);
        }
    }
}
