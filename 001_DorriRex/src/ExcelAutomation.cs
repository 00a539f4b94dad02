/*
 * WriteToExcel: writes a comma-separated file made by the download jobs (the TIS and dividend
 * CSVs) into an Excel workbook beside it, same name with .xlsx, one row per line, with EPPlus.
 * A value that starts with an apostrophe (how those jobs keep ids and dates as text) is written
 * as text without it; other values that read as numbers are written as numbers. All the work
 * happens in the constructor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using OfficeOpenXml;

namespace DorriRex
{
    public class ExcelAutomation
    {
        public ExcelAutomation(string paramFile)
        {
            string[] lines = File.ReadAllLines(paramFile);
            string xlsFile = Path.ChangeExtension(paramFile, ".xlsx");
            if (File.Exists(xlsFile))
                File.Delete(xlsFile);

            using (ExcelPackage package = new ExcelPackage(new FileInfo(xlsFile)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add(Path.GetFileNameWithoutExtension(paramFile).LimitLength(31));
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] items = lines[i].Split(',');
                    for (int j = 0; j < items.Length; j++)
                    {
                        double number;
                        if (items[j].StartsWith("'"))
                            sheet.Cells[i + 1, j + 1].Value = items[j].Substring(1);
                        else if (double.TryParse(items[j], NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                            sheet.Cells[i + 1, j + 1].Value = number;
                        else
                            sheet.Cells[i + 1, j + 1].Value = items[j];
                    }
                }
                package.Save();
            }

            MessageBox.Show("Excel file created..." + Environment.NewLine + xlsFile);
        }
    }
}
