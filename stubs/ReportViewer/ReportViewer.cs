// Stands in for Microsoft.Reporting.WinForms (ReportViewer, LocalReport, ReportParameter, ReportDataSource),
// the members renlevik's report forms call. No RDLC layout is rendered: RefreshReport lists the report's
// name, its parameters and the rows of each data source in a read-only text box.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Value = value; }
        public string Name { get; }
        public string Value { get; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class LocalReport
    {
        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();
        public string ReportEmbeddedResource { get; set; }
        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
        /// <summary>
        /// Each call appends, so a name passed twice is listed twice and any name is accepted,
        /// whereas Microsoft's LocalReport replaces a parameter's value and throws for a name the
        /// report does not define.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters) => Parameters.AddRange(parameters);
    }

    public class ReportViewer : Control
    {
        readonly TextBox text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };

        public ReportViewer() { Controls.Add(text); }

        public LocalReport LocalReport { get; } = new LocalReport();

        public void RefreshReport()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Report: " + LocalReport.ReportEmbeddedResource);
            foreach (var p in LocalReport.Parameters)
                sb.AppendLine(p.Name + " = " + p.Value);
            foreach (var ds in LocalReport.DataSources)
            {
                sb.AppendLine().AppendLine("[" + ds.Name + "]");
                if (!(ds.Value is IEnumerable rows)) continue;
                foreach (var row in rows)
                    sb.AppendLine(string.Join(" | ", row.GetType().GetProperties().Select(pi => pi.Name + ": " + pi.GetValue(row))));
            }
            text.Text = sb.ToString().Replace("\n", "\r\n").Replace("\r\r", "\r");
        }
    }
}
