/*
 * Declares the Header, Message and Error records that the request and response types embed, each a
 * set of pass-through properties over private fields. Header holds one formName, Message holds
 * code, type, desc and fieldName, and Error holds four strings. A change to any of these types
 * changes every class that embeds it.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Header
    {
        /// <summary>
        /// Because formName is typed object it can hold a string, a number or null, so readers must
        /// cast or convert it before treating it as text.
        /// </summary>
        private object _formName;

        public object formName
        {
            get
            {
                return this._formName;
            }
            set
            {
                this._formName = value;
            }
        }
    }

    public class Message
    {
        private string _code;
        private string _type;
        private string _desc;
        /// <summary>
        /// fieldName is object while the other Message fields are strings, so it needs the same
        /// care as Header.formName.
        /// </summary>
        private object _fieldName;

        public string code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public string desc
        {
            get
            {
                return this._desc;
            }
            set
            {
                this._desc = value;
            }
        }

        public object fieldName
        {
            get
            {
                return this._fieldName;
            }
            set
            {
                this._fieldName = value;
            }
        }
    }

    public class Error
    {
        /// <summary>
        /// Every Error field is a plain string that stays null until assigned, and none is checked
        /// for presence or format.
        /// </summary>
        private string _errCd;
        private string _errFld;
        private string _errCtg;
        private string _errDesc;

        public string errCd
        {
            get
            {
                return this._errCd;
            }
            set
            {
                this._errCd = value;
            }
        }

        public string errFld
        {
            get
            {
                return this._errFld;
            }
            set
            {
                this._errFld = value;
            }
        }

        public string errCtg
        {
            get
            {
                return this._errCtg;
            }
            set
            {
                this._errCtg = value;
            }
        }

        public string errDesc
        {
            get
            {
                return this._errDesc;
            }
            set
            {
                this._errDesc = value;
            }
        }
    }
}
