/*
 * Holds one form category listing as plain get/set properties, combining scalar form details with
 * jagged and flat string arrays for sections, rules, file types and applicable years. Setters
 * store the array reference as given and getters return that same reference, so no copy is ever
 * made.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Catecfrm
    {
    	private string _formName;
    
    	private string _formShortName;
    
    	private string _formDesc;
    
    	private string _formCd;
    
    	private int _refYear;
    
    	private string _chapterDesc;
    
    	/// <summary>
    	/// Jagged array: each inner array may have its own length or be null, and the outer array
    	/// is null until assigned, so readers must check both levels before indexing.
    	/// </summary>
    	private string[][] _sectionCd;
    
    	private string[][] _appFinYrArr;
    
    	/// <summary>
    	/// Flat, unlike the jagged arrays around it, and null until assigned.
    	/// </summary>
    	private string[] _fileTypeArr;
    
    	private string[][] _ruleCd;
    
    	private string _appYrType;
    
    	/// <summary>
    	/// An int defaulting to 0, so an unset quarter and a quarter of 0 read the same.
    	/// </summary>
    	private int _appQrtr;
    
    	private string _appFreq;
    
    	private string _appMode;
    
    	private string[][] _appAssYrArr;
    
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
    
    	public string[][] sectionCd
    	{
    		// Returns the stored reference itself, so a caller that changes an element, for
    		// example sectionCd[0][1], changes this object's data too.
    		get
    		{
    			return this._sectionCd;
    		}
    		set
    		{
    			this._sectionCd = value;
    		}
    	}
    
    	public string[][] appFinYrArr
    	{
    		get
    		{
    			return this._appFinYrArr;
    		}
    		set
    		{
    			this._appFinYrArr = value;
    		}
    	}
    
    	public string[] fileTypeArr
    	{
    		get
    		{
    			return this._fileTypeArr;
    		}
    		set
    		{
    			this._fileTypeArr = value;
    		}
    	}
    
    	public string[][] ruleCd
    	{
    		get
    		{
    			return this._ruleCd;
    		}
    		set
    		{
    			this._ruleCd = value;
    		}
    	}
    
    	public string appYrType
    	{
    		get
    		{
    			return this._appYrType;
    		}
    		set
    		{
    			this._appYrType = value;
    		}
    	}
    
    	public int appQrtr
    	{
    		get
    		{
    			return this._appQrtr;
    		}
    		set
    		{
    			this._appQrtr = value;
    		}
    	}
    
    	public string appFreq
    	{
    		get
    		{
    			return this._appFreq;
    		}
    		set
    		{
    			this._appFreq = value;
    		}
    	}
    
    	public string appMode
    	{
    		get
    		{
    			return this._appMode;
    		}
    		set
    		{
    			this._appMode = value;
    		}
    	}
    
    	/// <summary>
    	/// Same shape rules as the other jagged arrays: null outer or inner arrays are stored as
    	/// given.
    	/// </summary>
    	public string[][] appAssYrArr
    	{
    		get
    		{
    			return this._appAssYrArr;
    		}
    		set
    		{
    			this._appAssYrArr = value;
    		}
    	}    
    }
}
