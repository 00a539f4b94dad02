// Stands in for Spire.Pdf.HtmlConverter (Spire.PDF): only the layout-format type the never-called HTML conversion names.
namespace Spire.Pdf.HtmlConverter
{
    public class PdfHtmlLayoutFormat
    {
    }
}
