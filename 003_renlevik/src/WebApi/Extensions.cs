/*
 * Extension helpers for the forms code. They parse ddMMyyyy and d/m/yyyy strings and millisecond
 * timestamps into dates, convert null or empty values to empty strings or zero, and cut strings to
 * a length or to its digits. They also round-trip text through Deflate plus Base64, where the output of Compress is
 * the input of Decompress. Finally, they turn lists into a DataSet or a BindingList by reflection
 * for grid binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;
using System.Reflection;
using System.Text;

namespace renlevik.WebApi
{
    public static class Extensions
    {
        /// <summary>
        /// Expects at least eight characters in ddMMyyyy layout, so "01042021" becomes
        /// "01/04/2021". A shorter string throws ArgumentOutOfRangeException.
        /// </summary>
        public static string ToDateFormat(this string val)
        {
            return val.Substring(0, 2) + "/" + val.Substring(2, 2) + "/" + val.Substring(4, 4);
        }

        /// <summary>
        /// The result has DateTimeKind Unspecified. For example, 86400000 gives 2 January 1970
        /// 00:00.
        /// </summary>
        public static DateTime TimeStampToDateTime(this long unixTimeStamp)
        {
            // Timestamp is milliseconds past epoch
            System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dtDateTime = dtDateTime.AddMilliseconds(unixTimeStamp);
            return dtDateTime;
        }


        /// <summary>
        /// Reads the same ddMMyyyy layout into a DateTime, so "31122020" becomes 31 December 2020.
        /// Impossible days or months throw.
        /// </summary>
        public static DateTime PlainToDate(this string val)
        {
            return new DateTime(Convert.ToInt32(val.Substring(4, 4)), Convert.ToInt32(val.Substring(2, 2)), Convert.ToInt32(val.Substring(0, 2)));
        }

        /// <summary>
        /// Splits on '/' as day/month/year, so "5/4/2021" becomes 5 April 2021. Fewer than three
        /// parts throws IndexOutOfRangeException.
        /// </summary>
        public static DateTime ToDateObject(this string val)
        {
            string[] s = val.Split('/');
            return new DateTime(Convert.ToInt32(s[2]), Convert.ToInt32(s[1].PadLeft(2, '0')), Convert.ToInt32(s[0].PadLeft(2, '0')));
        }

        public static string NullSafe(this object obj)
        {
            // Never returns null, which lets the other helpers chain on the result.
            return (obj != null ? obj.ToString() : string.Empty);
        }

        public static int INullSafe(this object obj)
        {
            // Null or empty text gives 0. Any other value goes to Convert.ToInt32 on the original
            // object, so "abc" throws FormatException.
            return (NullSafe(obj).IsNotNull()) ? Convert.ToInt32(obj) : 0;
        }

        public static double DNullSafe(this string obj)
        {
            // Both "" and null end at 0. Other text is parsed as a double, so "12.5" gives 12.5.
            if (obj == "")
            {
                obj = "0";
            }
            return (!string.IsNullOrEmpty(obj) ? Convert.ToDouble(obj) : 0);
        }

        public static bool IsNotNull(this string obj)
        {
            return !string.IsNullOrEmpty(obj);
        }

        public static bool IsNull(this string obj)
        {
            return string.IsNullOrEmpty(obj);
        }

        //Returns the first maxLength characters if the string is longer than maxLength, else the string itself
        public static string LimitLength(this string source, int maxLength)
        {
            return (source.Length > maxLength) ? source.Substring(0, maxLength) : source;
        }

        /// <summary>
        /// Keeps only the digits, so "itemName12" becomes "12".
        /// </summary>
        public static string CleanNonDigits(this string source)
        {
            var sb = new StringBuilder();
            foreach (var c in source)
                if (char.IsDigit(c)) sb.Append(c);
            return sb.ToString();
        }

        public static string Compress(this string uncompressedString)
        {
            byte[] compressedBytes;

            // The string is encoded as UTF-8 before deflating, and Decompress decodes with the
            // same encoding.
            using (var uncompressedStream = new MemoryStream(Encoding.UTF8.GetBytes(uncompressedString)))
            {
                using (var compressedStream = new MemoryStream())
                {
                    // setting the leaveOpen parameter to true to ensure that compressedStream will not be closed when compressorStream is disposed
                    // this allows compressorStream to close and flush its buffers to compressedStream and guarantees that compressedStream.ToArray() can be called afterward
                    // although MSDN documentation states that ToArray() can be called on a closed MemoryStream, I don't want to rely on this very odd behavior should it ever change
                    using (var compressorStream = new DeflateStream(compressedStream, CompressionMode.Compress, true))
                    {
                        uncompressedStream.CopyTo(compressorStream);
                    }

                    // call compressedStream.ToArray() after the enclosing DeflateStream has closed and flushed its buffer to compressedStream
                    compressedBytes = compressedStream.ToArray();
                }
            }

            // Base64 makes the compressed bytes storable as text.
            return Convert.ToBase64String(compressedBytes);
        }
        /// <summary>
        /// Input must be Base64 of raw Deflate data as produced by Compress. Bad Base64 throws
        /// FormatException, and bad compressed data fails while copying.
        /// </summary>
        public static string Decompress(this string compressedString)
        {
            byte[] decompressedBytes;

            var compressedStream = new MemoryStream(Convert.FromBase64String(compressedString));

            // Disposing the DeflateStream also disposes compressedStream, because leaveOpen is not
            // set here.
            using (var decompressorStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
            {
                using (var decompressedStream = new MemoryStream())
                {
                    decompressorStream.CopyTo(decompressedStream);

                    decompressedBytes = decompressedStream.ToArray();
                }
            }

            return Encoding.UTF8.GetString(decompressedBytes);
        }


        /// <summary>
        /// Builds a single-table DataSet with one column per public property of T.
        /// </summary>
        public static DataSet ToDataSet<T>(this IList<T> list)
        {
            Type elementType = typeof(T);
            DataSet ds = new DataSet();
            DataTable t = new DataTable();
            ds.Tables.Add(t);

            //add a column to table for each public property on T
            foreach (var propInfo in elementType.GetProperties())
            {
                // Nullable property types are unwrapped because DataColumn cannot take
                // Nullable<T>, so an int? property becomes an int column.
                Type ColType = Nullable.GetUnderlyingType(propInfo.PropertyType) ?? propInfo.PropertyType;

                t.Columns.Add(propInfo.Name, ColType);
            }

            //go through each property on T and add each value to the table
            foreach (T item in list)
            {
                DataRow row = t.NewRow();

                foreach (var propInfo in elementType.GetProperties())
                {
                    // Null property values are stored as DBNull. An empty list gives a table with
                    // columns but no rows.
                    row[propInfo.Name] = propInfo.GetValue(item, null) ?? DBNull.Value;
                }

                t.Rows.Add(row);
            }

            return ds;
        }
        public static BindingList<T> ToBindingSource<T>(this IList<T> list)
        {

            // BindingList wraps the given list rather than copying it, so edits through the
            // binding show up in the original list.
            return new BindingList<T>(list);
        }

    }
}
