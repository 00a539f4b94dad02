/*
 * Models a summary statement document as a header, part A, part B and a footer. The header, part A
 * and footer each pair a columnLabel list with a columnData list. Part B nests sections whose
 * elements each carry a title and two further objects. Reading is a plain descent from TisPdfData
 * through each part, and nothing validates, fills defaults or checks that parallel lists line up.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class TisPdfData
    {

        /// <summary>
        /// Each part is its own reference and any may be null independently; a document with only
        /// partB set leaves header, partA and footer null.
        /// </summary>
        private TisPdfDataHeader _header;
        private TisPdfDataPartA _partA;
        private TisPdfDataPartB _partB;
        private TisPdfDataFooter _footer;

        public TisPdfDataHeader header
        {
            get { return _header; }
            set { _header = value; }
        }

        public TisPdfDataPartA partA
        {
            get { return _partA; }
            set { _partA = value; }
        }

        public TisPdfDataPartB partB
        {
            get { return _partB; }
            set { _partB = value; }
        }

        public TisPdfDataFooter footer
        {
            get { return _footer; }
            set { _footer = value; }
        }
    }

    public class TisPdfDataHeader
    {
        private string _title;

        /// <summary>
        /// columnLabel and columnData are parallel by index, but nothing enforces equal length.
        /// With labels ["A", "B"] and data ["x"], reading columnData[1] throws
        /// ArgumentOutOfRangeException, so compare Count before pairing.
        /// </summary>
        private List<string> _columnLabel;

        private List<string> _columnData;

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<string> columnLabel
        {
            get { return _columnLabel; }
            set { _columnLabel = value; }
        }

        public List<string> columnData
        {
            get { return _columnData; }
            set { _columnData = value; }
        }
    }

    public class TisPdfDataFooter
    {
        /// <summary>
        /// Unlike the header's and part A's title, the footer's title is object rather than string.
        /// It may arrive as any JSON shape and needs a type check before use as text.
        /// </summary>
        private object _title;

        private List<string> _columnLabel;

        private List<string> _columnData;

        public object title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<string> columnLabel
        {
            get { return _columnLabel; }
            set { _columnLabel = value; }
        }

        public List<string> columnData
        {
            get { return _columnData; }
            set { _columnData = value; }
        }
    }

    public class TisPdfDataPartA
    {

        private string _title;

        private List<string> _columnLabel;

        private List<string> _columnData;

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<string> columnLabel
        {
            get { return _columnLabel; }
            set { _columnLabel = value; }
        }

        public List<string> columnData
        {
            get { return _columnData; }
            set { _columnData = value; }
        }
    }

    public class TisPdfDataPartB
    {

        /// <summary>
        /// Part B and each of its sections also type title as object; only an element's title is a
        /// string.
        /// </summary>
        private object _title;

        private List<TisPdfDataPartBSection> _sections;

        public object title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<TisPdfDataPartBSection> sections
        {
            get { return _sections; }
            set { _sections = value; }
        }
    }

    public class TisPdfDataPartBSection
    {
        private object _title;

        /// <summary>
        /// elements stays null when absent, so iterate sections and then elements with a null check
        /// at each level.
        /// </summary>
        private List<TisPdfDataPartBSectionElement> _elements;

        public object title
        {
            get { return _title; }
            set { _title = value; }
        }

        public List<TisPdfDataPartBSectionElement> elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

    }

    public class TisPdfDataPartBSectionElement
    {

        private string _title;

        private TisPdfDataPartBSectionElementL3 _l3;

        private TisPdfDataPartBSectionElementL2 _l2;

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public TisPdfDataPartBSectionElementL3 l3
        {
            get { return _l3; }
            set { _l3 = value; }
        }

        public TisPdfDataPartBSectionElementL2 l2
        {
            get { return _l2; }
            set { _l2 = value; }
        }
    }
}
