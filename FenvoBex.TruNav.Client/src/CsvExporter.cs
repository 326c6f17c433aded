using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Writes a header and rows as a CSV file; with no file name given, the user picks one.
    /// </summary>
    public static class CsvExporter
    {
        public static void ExportCsv(string filepath, List<string> header, IEnumerable<IEnumerable<object>> rows)
        {
            if (string.IsNullOrEmpty(filepath))
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV files|*.csv", DefaultExt = "csv" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    filepath = dialog.FileName;
                }
            }
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(",", header.Select(Quote)));
            foreach (IEnumerable<object> row in rows)
                csv.AppendLine(string.Join(",", row.Select(value => Quote(Convert.ToString(value)))));
            File.WriteAllText(filepath, csv.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Writes to the given file; an IOException reaches the caller.
        /// </summary>
        public static void ExportToCsv(string filepath, List<string> header, IEnumerable<IEnumerable<object>> rows)
        {
            ExportCsv(filepath, header, rows);
        }

        private static string Quote(string value)
        {
            value = value ?? string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
