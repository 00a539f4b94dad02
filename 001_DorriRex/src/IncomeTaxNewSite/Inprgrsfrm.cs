/*
 * Holds one in-progress form listing as plain get/set properties over private fields, carrying the
 * form identity, year and quarter plus a presubmission detail id, with no checks applied on
 * assignment.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Inprgrsfrm
    {
        public string assttYr { get; set; }
    	private string _formName;
    
    	private string _formShortName;
    
    	private string _formDesc;
    
    	private string _formCd;
    
    	private string _filingTypeCd;
    
    	/// <summary>
    	/// Stored as an int that defaults to 0, so an unset quarter reads as 0;
    	/// ReturnTdsRequestMetadata keeps the quarter as a string, so copying it across needs a
    	/// conversion such as 3 becoming "3".
    	/// </summary>
    	private int _financialQrtr;
    
    	/// <summary>
    	/// Also an int defaulting to 0, while the metadata's refYear is a string, so a value of
    	/// 2023 here must be formatted as "2023" when building a request.
    	/// </summary>
    	private int _refYear;
    
    	private string _refYearType;
    
    	private string _chapterDesc;
    
    	private string _formPresubmitDetlId;
    
    	public string formName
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
    
    	public string formShortName
    	{
    		get
    		{
    			return this._formShortName;
    		}
    		set
    		{
    			this._formShortName = value;
    		}
    	}
    
    	public string formDesc
    	{
    		get
    		{
    			return this._formDesc;
    		}
    		set
    		{
    			this._formDesc = value;
    		}
    	}
    
    	public string formCd
    	{
    		get
    		{
    			return this._formCd;
    		}
    		set
    		{
    			this._formCd = value;
    		}
    	}
    
    	public string filingTypeCd
    	{
    		get
    		{
    			return this._filingTypeCd;
    		}
    		set
    		{
    			this._filingTypeCd = value;
    		}
    	}
    
    	public int financialQrtr
    	{
    		get
    		{
    			return this._financialQrtr;
    		}
    		set
    		{
    			this._financialQrtr = value;
    		}
    	}
    
    	public int refYear
    	{
    		get
    		{
    			return this._refYear;
    		}
    		set
    		{
    			this._refYear = value;
    		}
    	}
    
    	public string refYearType
    	{
    		get
    		{
    			return this._refYearType;
    		}
    		set
    		{
    			this._refYearType = value;
    		}
    	}
    
    	public string chapterDesc
    	{
    		get
    		{
    			return this._chapterDesc;
    		}
    		set
    		{
    			this._chapterDesc = value;
    		}
    	}
    
    	public string formPresubmitDetlId
    	{
    		get
    		{
    			return this._formPresubmitDetlId;
    		}
    		set
    		{
    			this._formPresubmitDetlId = value;
    		}
    	}   
    }
}
