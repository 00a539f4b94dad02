// Stands in for JThomas.Controls.DataGridViewMaskedTextColumn: a text column with a Mask. A cell's
// value is shown through a MaskedTextProvider of that mask (so "12052021" shows as "12/05/2021" under
// "00/00/0000"), and text typed into a cell is formatted the same way when it is committed.
using System.ComponentModel;
using System.Windows.Forms;

namespace JThomas.Controls
{
    public class DataGridViewMaskedTextColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewMaskedTextColumn() { CellTemplate = new DataGridViewMaskedTextCell(); }

        [DefaultValue("")]
        public string Mask { get; set; } = "";

        public override object Clone()
        {
            var column = (DataGridViewMaskedTextColumn)base.Clone();
            column.Mask = Mask;
            return column;
        }
    }

    public class DataGridViewMaskedTextCell : DataGridViewTextBoxCell
    {
        string Mask => (OwningColumn as DataGridViewMaskedTextColumn)?.Mask;

        /// <summary>
        /// The value laid into the mask, filler included; left as it is when there is no mask.
        /// </summary>
        internal string Apply(object value)
        {
            string s = value == null ? "" : value.ToString();
            if (string.IsNullOrEmpty(Mask)) return s;
            var provider = new MaskedTextProvider(Mask);
            provider.Set(s);
            return provider.ToString(true, true);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (string.IsNullOrEmpty(Mask) || value == null || value is System.DBNull)
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            return Apply(value);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            return base.ParseFormattedValue(string.IsNullOrEmpty(Mask) ? formattedValue : Apply(formattedValue), cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }
}
