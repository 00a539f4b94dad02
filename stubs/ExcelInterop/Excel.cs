// Stands in for Microsoft.Office.Interop.Excel (Excel is a host program, absent here): Application, Workbooks and
// Workbook with the members TdsAutomation.ProcessJustificationFile calls. It opens no workbook and runs no macro.
using System;
using System.IO;
using System.Runtime.InteropServices;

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

    /// <summary>The Excel application object (class id 00024500-0000-0000-C000-000000000046).</summary>
    [Guid("00024500-0000-0000-C000-000000000046")]
    public class ApplicationClass : Application, Workbooks
    {
        public Workbooks Workbooks => this;

        /// <summary>The workbook file must exist, as for Excel; nothing of it is read.</summary>
        public Workbook Open(string Filename)
        {
            if (!File.Exists(Filename))
                throw new FileNotFoundException("'" + Filename + "' could not be found.", Filename);
            return new WorkbookClass();
        }

        /// <summary>No macro runs here, so the macro never answers "Yes" (its success answer, as the caller reads it).</summary>
        public object Run(object Macro, object Arg1 = null, object Arg2 = null, object Arg3 = null)
        {
            return "No";
        }

        public void Quit()
        {
        }
    }

    public class WorkbookClass : Workbook
    {
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
        }
    }
}
