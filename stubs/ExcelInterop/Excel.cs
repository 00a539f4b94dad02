// Stands in for Microsoft.Office.Interop.Excel (Excel host program): Application, Workbooks and Workbook with the
// members TdsAutomation.ProcessJustificationFile calls. There is no Excel here, so no macro runs.
using System;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Workbooks Workbooks { get; }
        object Run(object Macro, object Arg1 = null, object Arg2 = null, object Arg3 = null);
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string Filename);
    }

    public interface Workbook
    {
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }
}
