/*
 * Business logic for maintaining REMKTBM records keyed by REMK_CODE, each holding a name and a
 * content column. Initialize must run first: it copies the base class's ZZLiveBlock, Trans and
 * ZZLOGON_ID into the helper objects and loads the data access rights for REMKTBM, which every
 * later method relies on. Search builds a list query from up to three type/value pairs and streams
 * the rows into a Wxf stored on the entity. Retrieves fetches one record for record navigation,
 * and AddNew, Update and Delete check the document right for their action before writing through
 * Trans. Business failures are reported by adding LogisticException items to the entity's
 * Exceptions list, which callers inspect.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Control;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Library;
using Ixlelin.Entity;
#endregion

namespace Ixlelin.UserPanel
{
/// <summary>
/// Each public method takes a UID02137AE screen entity, fills it or adds exceptions to it, and
/// returns that same object.
/// </summary>
public class UID02137AM : BLogic
{
	/// <summary>
	/// Used as the tag on ZZTrace debug messages in Retrieves.
	/// </summary>
	private const string ZFILE_NAME = "UID02137AM";// 檔名代號，用於發生例外時之報錯歸檔
	private const string IXLELIN_EDITION = "MIN";		 // MUKI系統版   (1)LIT:Lite Version  (2)MIN:Minimum Version / (3)STD:Standard Version / (4)LAG:Large Version / (5)CLD:Could Version

	/// <summary>
	/// Criteria object rebuilt by Update and Delete on every call, so no state carries over between
	/// calls.
	/// </summary>
	private CriteriaRetrieve	objRetrieveEntity;//用於資料存取之Entity
	private List<EntityObject>	objEntityContainer;
	/// <summary>
	/// Shared by Retrieves, Update and Delete, and each of them replaces it with a fresh condition
	/// before use.
	/// </summary>
	private Condition			objCondition;			//條件
	/// <summary>
	/// Supplies the per-column defaults used by Default, keyed by the UID_CODE set in the
	/// constructor.
	/// </summary>
	private ZZDefault			objDefault = new ZZDefault();
	/// <summary>
	/// Scoped to REMKTBM in Initialize; its Access, Update and Delete conditions restrict which
	/// rows the matching methods can reach.
	/// </summary>
	private ZZDataPermission	_DataPermission = new ZZDataPermission();
	/// <summary>
	/// Checks the ACCESS, ADDNEW, UPDATE and DELETE rights of the current user on program
	/// UID02137A.
	/// </summary>
	private ZZDocsPermission	_DocsPermission = new ZZDocsPermission();
	private ZZSetting			_Setting = new ZZSetting();
	private XConvert				_Convert = new XConvert();

	public UID02137AM()
	{
		// Same program code that the permission checks and the SQL statement setup in Search use.
		objDefault.UID_CODE = "UID02137A";
	}

	/// <summary>
	/// 初始化該頁的相關資訊
	/// </summary>
	public void Initialize()
	{
		// Every helper needs the base class's block, transaction and logon id, so any method
		// called before Initialize works with unset helpers.
		objDefault.ZZLiveBlock = this.ZZLiveBlock;
		objDefault.Trans = this.Trans;
		objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
		_Convert.ZZLiveBlock = this.ZZLiveBlock;
		_Convert.Trans = this.Trans;
		_DataPermission.ZZLiveBlock = this.ZZLiveBlock;
		_DataPermission.Trans = this.Trans;
		// TABLE_NAME has to be set before DataAccessRight, which loads the rights that AddNew
		// later reads from ACCESS_AUTH.
		_DataPermission.TABLE_NAME="REMKTBM";
		_DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
		_DataPermission.DataAccessRight();
		_DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
		_DocsPermission.Trans = this.Trans;
		_Setting.ZZLOGON_ID = ZZLOGON_ID;
		_Setting.Trans = Trans;
	}

	/// <summary>
	/// 檢查傳入之資料物件的必要欄位值是否有輸入
	/// </summary>
	/// <param name="_Entity">要檢查的資料物件</param>
	/// <returns>檢查後的資料物件</returns>
	public UID02137AE Verify(UID02137AE _Entity)
	{
		// Trimming runs before AddNew's duplicate lookup, so "A01 " and "A01" map to the same key;
		// a null code throws here because Trim is called on it.
		_Entity.REMK_CODE = _Entity.REMK_CODE.Trim();
		// Only the name is required here; an empty code is flagged separately by Update and
		// Delete.
		if (Util.IsNullOrEmpty(_Entity.REMK_NAME01)) _Entity.Exceptions.Add( new LogisticException("REMK_NAME01","DataMiss",""));
		return _Entity;
	}

	/// <summary>
	/// 檢查傳入之資料物件群的必要欄位值是否有輸入
	/// </summary>
	/// <param name="_Entitys">要檢查的資料物件群</param>
	/// <returns>檢查後的資料物件群</returns>
	public List<UID02137AE> Verify(List<UID02137AE> _Entitys)
	{
		// Verify returns the object it was given, so the new list holds the same entity objects as
		// the input list, each modified in place.
		List<UID02137AE> oResult = new List<UID02137AE>();
		foreach(UID02137AE _Entity in _Entitys)
		{
			oResult.Add(Verify(_Entity));
		}
		return oResult;
	}

	/// <summary>
	/// 依據相關條件，給予傳入之資料物件初始的預設值
	/// </summary>
	/// <param name="_Entity">要給重預設值的資料物件</param>
	/// <returns>給予預設值後的資料物件</returns>
	public UID02137AE Default(UID02137AE _Entity)
	{
		// Each column passes its current value to objDefault, and the returned value replaces it.
		_Entity.REMK_CODE = objDefault.getDefault("REMK_CODE",_Entity.REMK_CODE);
		_Entity.REMK_NAME01 = objDefault.getDefault("REMK_NAME01",_Entity.REMK_NAME01);
		_Entity.REMK_CONTENT = objDefault.getDefault("REMK_CONTENT",_Entity.REMK_CONTENT);
		return _Entity;
	}

	/// <summary>
	/// 依據相關條件，給予傳入之資料物件群初始的預設值
	/// </summary>
	/// <param name="_Entitys">要給重預設值的資料物件群</param>
	/// <returns>給予預設值後的資料物件群</returns>
	public List<UID02137AE> Default(List<UID02137AE> _Entitys)
	{
		// As with the list Verify, the result shares its items with the input list.
		List<UID02137AE> oResult = new List<UID02137AE>();
		foreach(UID02137AE _Entity in _Entitys)
		{
			oResult.Add(Default(_Entity));
		}
		return oResult;
	}

	/// <summary>
	/// 依據傳入之參數，查詢主檔內相關的資訊
	/// </summary>
	/// <param name="objEventArgs">外掛參數串</param>
    /// <param name="_Entity">輸入彙總時的視窗查詢條件欄位。</param>
	/// <returns>依條件所查詢的主檔內容</returns>
	public UID02137AE Search(XEventArgs objEventArgs,UID02137AE _Entity)
	{
		// Without the ACCESS right no query runs and the entity comes back with NotAccessRight.
		if (!(_DocsPermission.AccessRight("UID02137A",ZZLOGON_ID,"ACCESS")))
		{
			_Entity.Exceptions.Add( new LogisticException("UID02137A","NotAccessRight",""));
			return _Entity;
		}
		ZZSQLStatement oStatement = new ZZSQLStatement();
		oStatement.Trans = Trans;
		oStatement.UID_CODE = "UID02137A";
		oStatement.ZZLiveBlock = ZZLiveBlock;
		// One more than the requested Top, so with Top 50 up to 51 rows can be read.
		oStatement.Restrict = objEventArgs.Top+1;
		// Loads statement QID02137A into oZZQLite, whose where clauses and SQL text are completed
		// below.
		oStatement.Process("QID02137A");
		ZZQLite oZZQLite = oStatement.oZZQLite;
		// The three type/value pairs from Data are added as filters; all of them must be added
		// before Make builds SQLStatement.
		oZZQLite.AddXWhereClause("",objEventArgs.Data["T1"],objEventArgs.Data["V1"]);
		oZZQLite.AddXWhereClause("",objEventArgs.Data["T2"],objEventArgs.Data["V2"]);
		oZZQLite.AddXWhereClause("",objEventArgs.Data["T3"],objEventArgs.Data["V3"]);
		oZZQLite.Make();
		QueryRows Rows = new QueryRows(this.Trans);
		Rows.CommandText=oZZQLite.SQLStatement;
		Rows.Top=oStatement.Restrict;
		Rows.Open();
		Wxf oStreamFormat = new Wxf();
		// Columns are declared in AttributeMappings order, the same order used later to read
		// Rows[j] by position.
		oStreamFormat.XDeclareStart();
		foreach(AttributeMapping attr in oZZQLite.AttributeMappings)
		{
			oStreamFormat.XDeclare(attr);
		}
		oStreamFormat.XDeclareFinal();
		ZZCOLUMN _zCol = new ZZCOLUMN();
		_zCol.Trans = Trans;
		string vPK_DATA;
		object columnValue;	//某一個欄位的某一筆資料
		int j;  //正規某一個欄位內之某一筆資料
		// After each row the iterator part stores the key string on the current record, commits it
		// with Update and moves to the next row.
		for (; !Rows.EOF; oStreamFormat.PK_DATA = vPK_DATA,oStreamFormat.Update(),Rows.MoveNext())
		{
			// Reset per row so keys never leak from one row into the next.
			vPK_DATA = "";
			oStreamFormat.AddNew();
			j = 0;
			foreach(AttributeMapping attr in oZZQLite.AttributeMappings)
			{
				columnValue = Rows[j];
				oStreamFormat[attr.Name]=columnValue;
				// Loads the column's metadata so PK_COLUMN_BIT tells whether this column is part
				// of the primary key.
				_zCol.getDefault(attr.TableName, attr.ColumnName);
				// Key columns are encoded as Base64 of "COLUMN=value" and joined with "|", for
				// example key columns A=1 and B=2 give Base64("A=1")|Base64("B=2").
				if (_zCol.PK_COLUMN_BIT) { if (vPK_DATA !="" ) vPK_DATA+="|"; vPK_DATA +=ZZGeneral.Base64Encoder(attr.ColumnName+"="+columnValue);}
				j++;
			}
		}
		Rows.Close();
		_Entity.Wxf = oStreamFormat;
		return _Entity;
	}

	/// <summary>
	/// 依據傳入之參數，查詢主檔內相關的資訊(Single Entry)
	/// </summary>
	/// <param name="objEventArgs">外掛參數</param>
	/// <param name="_Entity">輸入查詢條件時的視窗欄位。</param>
	/// <returns>依條件所查詢的主檔內容</returns>
	public UID02137AE Retrieves(XEventArgs objEventArgs, UID02137AE _Entity)
	{
		if (!(_DocsPermission.AccessRight("UID02137A",ZZLOGON_ID,"ACCESS")))
		{
			_Entity.Exceptions.Add( new LogisticException("UID02137A","NotAccessRight",""));
			return _Entity;
		}
		List<UID02137AE> Entitys = new List<UID02137AE> ();
		// Only the first returned row is used later, so the ordering chosen below decides which
		// record is shown.
		CriteriaRetrieve _CriteriaRetrieve =new CriteriaRetrieve(typeof(REMKTBMEntity));
		_CriteriaRetrieve.Top = objEventArgs.Top;
		//加入查詢條件
		objCondition = _CriteriaRetrieve.NewCondition();
		// Sort direction comes from the ZZOrderByAsc setting, with "YES" as the fallback.
		bool ZZOrderByAsc=_Setting.getBoolean("ZZOrderByAsc","YES");
		switch(objEventArgs.UDEF_CODE)
		{
		case "FIRST"://取得本頁第一筆資料
			_CriteriaRetrieve.OrderBy("REMK_CODE",ZZOrderByAsc);
			break;
		case "LAST"://取得本頁最後一筆資料
			// Reversing the order makes the first returned row the last record.
			_CriteriaRetrieve.OrderBy("REMK_CODE",!ZZOrderByAsc);
			break;
		case "NEXT"://取得本頁下一筆資料
			// A non-empty P_DATA is used as the navigation anchor in place of the current code.
			if (_Entity.P_DATA == "")
			{
				if (ZZOrderByAsc)
					objCondition.GreaterThan("REMK_CODE", _Entity.REMK_CODE);
				else
					objCondition.LessThan("REMK_CODE", _Entity.REMK_CODE);
			}
			else
			{
				if (ZZOrderByAsc)
					objCondition.GreaterThan("REMK_CODE",_Entity.P_DATA);
				else
					objCondition.LessThan("REMK_CODE",_Entity.P_DATA);
			}
			// With ascending order and current code "B", the filter is > "B" sorted ascending, so
			// the first row is the next code, for example "C".
			_CriteriaRetrieve.OrderBy("REMK_CODE",ZZOrderByAsc);
			break;
		case "PREV"://取得本頁上一筆資料
			// A strict bound in the reverse direction, sorted the opposite way, puts the nearest
			// earlier code first.
			if (ZZOrderByAsc)
				objCondition.LessThan("REMK_CODE", _Entity.REMK_CODE);
			else
				objCondition.GreaterThan("REMK_CODE", _Entity.REMK_CODE);
			_CriteriaRetrieve.OrderBy("REMK_CODE",!ZZOrderByAsc);
			break;
		case "CANCEL":
			_CriteriaRetrieve.OrderBy("REMK_CODE",ZZOrderByAsc);
			break;
		case "LOOKUP"://查詢條件資訊
			ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_COLUMN_NAME...["+objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
			ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_DATA...["+objEventArgs.Data["LOOKUP_DATA"]);
			string LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
			string LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
			// The appended ";" means Split always yields a trailing empty entry, so "A;B" becomes
			// ["A","B",""] and the loop runs three times.
			LOOKUP_COLUMN_NAME += ";";
			string[] searchList = LOOKUP_COLUMN_NAME.Split(';');
			int  k = 0;
			while(k < searchList.Length)
			{
				string column = searchList[k];
				Condition _Condition=null;
				//依網頁查詢條件設定查詢的條件
				if(objEventArgs.Data.Count>1)
				{
					_Condition = objCondition.NewCondition();
					_Condition.Expression(column,LOOKUP_DATA);
				}
				else
					objCondition.Expression(column,LOOKUP_DATA);
				k++;
			}
			_CriteriaRetrieve.OrderBy("REMK_CODE",ZZOrderByAsc);
			break;
		case "ACTIVETAB":
			// An empty code adds no filter, so the first record in sort order is returned.
			if (_Entity.REMK_CODE != "")
				objCondition.Equals("REMK_CODE", _Entity.REMK_CODE);
			_CriteriaRetrieve.OrderBy("REMK_CODE",ZZOrderByAsc);
			break;
		default:
			if (_Entity.REMK_CODE != "")
				objCondition.Equals("REMK_CODE", _Entity.REMK_CODE);
			_CriteriaRetrieve.OrderBy("REMK_CODE",ZZOrderByAsc);
			break;
		}
		//加入可檢視資料的權限條件
		_DataPermission.AccessCondition(objCondition);
		List<REMKTBMEntity> RetrieveEntitys = Trans.RetrieveEntitys<REMKTBMEntity>(_CriteriaRetrieve);
		ZZTrace.Debug(ZFILE_NAME,"...123456...["+RetrieveEntitys.Count);
		// An empty result gives DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST or
		// LAST; LOOKUP and ACTIVETAB return the entity as is.
		if(RetrieveEntitys.Count==0 && objEventArgs.UDEF_CODE=="NEXT")
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataEOF","DataEOF"));
			return _Entity;
		}
		else if(RetrieveEntitys.Count==0 && objEventArgs.UDEF_CODE=="PREV")
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataBOF","DataBOF"));
			return _Entity;
		}
		else if (RetrieveEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataBlank","DataBlank"));
			return _Entity;
		}
		else if (RetrieveEntitys.Count == 0 && objEventArgs.UDEF_CODE=="LOOKUP")
		{
			return _Entity;
		}
		else if (RetrieveEntitys.Count == 0 && objEventArgs.UDEF_CODE=="ACTIVETAB")
		{
			return _Entity;
		}
		else if (RetrieveEntitys.Count == 0)
		{
			// Other modes fall through with no exception, and only CANCEL marks the entity
			// Verified.
			if (objEventArgs.UDEF_CODE=="CANCEL") _Entity.DATA_STATUS_CODE="Verified";
		}
		else
		{
			REMKTBMEntity _RetrieveEntity = RetrieveEntitys[0];
			Dot.StreamObject.ZZTrace.IXLELIN_DEBUG_LOG=true;
				_Entity.REMK_CODE = _RetrieveEntity.REMK_CODE;
				_Entity.REMK_NAME01 = _RetrieveEntity.REMK_NAME01;
				_Entity.REMK_CONTENT = _RetrieveEntity.REMK_CONTENT;
				// Audit dates are converted to strings for the screen fields.
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(_RetrieveEntity.ZADD_DATE);
				_Entity.UZADD_USER = _RetrieveEntity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(_RetrieveEntity.ZCHG_DATE);
				_Entity.UZCHG_USER = _RetrieveEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = _RetrieveEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = _RetrieveEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = _RetrieveEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = _RetrieveEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = _RetrieveEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = _RetrieveEntity.ZSECURITY_CODE6;
			_Entity.DATA_STATUS_CODE="Verified";
		}
		return _Entity;
	}

	/// <summary>
	/// 依據傳入之資料物件，加入一筆新資料
	/// </summary>
	/// <param name="_Entity">要加入的資料物件</param>
	/// <returns>加入一筆新資料</returns>
	public UID02137AE AddNew(UID02137AE _Entity)
	{
		if (!(_DocsPermission.AccessRight("UID02137A",ZZLOGON_ID,"ADDNEW")))
		{
			_Entity.Exceptions.Add( new LogisticException("UID02137A","NotAddnewRight",""));
			return _Entity;
		}
		// The action code is set before Verify so that checks downstream see the ADDNEW context.
		_Entity.ATVT_CODE="ADDNEW";
		_Entity = Verify(_Entity);
		if (_Entity.Exceptions.Count>0) return _Entity;
		//插入一筆新資料
		REMKTBMEntity REMK_Entity = new REMKTBMEntity();
		ZZHDKeyLib _ZZHDKeyLib = new ZZHDKeyLib();
		_ZZHDKeyLib.Trans = Trans;
		//檢查是否有同筆資料
		REMK_Entity.REMK_CODE = _Entity.REMK_CODE;
		// Looks the key up on the same object that is later inserted; Verified after this call
		// means the code already exists.
		Trans.RetrieveEntity(REMK_Entity);
		if (REMK_Entity.Verified)
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataExist",_Entity.REMK_CODE));
			return _Entity;
		}
		REMK_Entity.ZADD_DATE = DateTime.Now;
		REMK_Entity.ZADD_USER = ZZLOGON_ID;
		_DataPermission.TABLE_NAME="REMKTBM";
		// Rights are reloaded so the new row is stamped with the current user's six security codes
		// and the security right.
		_DataPermission.DataAccessRight();
		REMK_Entity.ZSECURITY_CODE1 =_DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
		REMK_Entity.ZSECURITY_CODE2 =_DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
		REMK_Entity.ZSECURITY_CODE3 =_DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
		REMK_Entity.ZSECURITY_CODE4 =_DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
		REMK_Entity.ZSECURITY_CODE5 =_DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
		REMK_Entity.ZSECURITY_CODE6 =_DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
		REMK_Entity.ZSECURITY_RIGHT =_DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
		// Audit and security values are echoed back to the screen entity before the save.
		_Entity.UZADD_DATE = _Convert.ToDateTimeString(REMK_Entity.ZADD_DATE);
		_Entity.UZADD_USER = REMK_Entity.ZADD_USER;
		_Entity.UZCHG_DATE = _Convert.ToDateTimeString(REMK_Entity.ZCHG_DATE);
		_Entity.UZCHG_USER = REMK_Entity.ZCHG_USER;
		_Entity.USECURITY_CODE1 = REMK_Entity.ZSECURITY_CODE1;
		_Entity.USECURITY_CODE2 = REMK_Entity.ZSECURITY_CODE2;
		_Entity.USECURITY_CODE3 = REMK_Entity.ZSECURITY_CODE3;
		_Entity.USECURITY_CODE4 = REMK_Entity.ZSECURITY_CODE4;
		_Entity.USECURITY_CODE5 = REMK_Entity.ZSECURITY_CODE5;
		_Entity.USECURITY_CODE6 = REMK_Entity.ZSECURITY_CODE6;
		REMK_Entity.REMK_CODE = _Entity.REMK_CODE;
		REMK_Entity.REMK_NAME01 = _Entity.REMK_NAME01;
		REMK_Entity.REMK_CONTENT = _Entity.REMK_CONTENT;
		// Persists the new row through the shared transaction.
		Trans.SaveChanges(REMK_Entity);
		_Entity.DATA_STATUS_CODE="Verified";
		return _Entity;
	}

	/// <summary>
	/// 依據傳入之資料物件，修改某一筆資料
	/// </summary>
	/// <param name="_Entity">要修改的資料物件</param>
	/// <returns>修改某一筆資料</returns>
	public UID02137AE Update(UID02137AE _Entity)
	{
		if (!(_DocsPermission.AccessRight("UID02137A",ZZLOGON_ID,"UPDATE")))
		{
			_Entity.Exceptions.Add( new LogisticException("UID02137A","NotUpdateRight",""));
			return _Entity;
		}
		_Entity.ATVT_CODE="UPDATE";
		// An empty code is recorded but Verify still runs, so both errors can come back together
		// before the return below.
		if (_Entity.REMK_CODE == "")
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataMiss",""));
		_Entity = Verify(_Entity);
		if (_Entity.Exceptions.Count>0) return _Entity;
		objRetrieveEntity =new CriteriaRetrieve(typeof(REMKTBMEntity));
		objCondition = objRetrieveEntity.NewCondition();
		// Matched by key plus the update permission condition, so a row the user may not change is
		// reported as DataNotFd.
		objCondition.Equals("REMK_CODE", _Entity.REMK_CODE);
		//加入可修改資料的權限條件
		_DataPermission.UpdateCondition(objCondition);
		EntityObject _UpdateEntity =Trans.RetrieveEntity(objRetrieveEntity);
		if (_UpdateEntity != null)
		{
			REMKTBMEntity REMK_Entity =(REMKTBMEntity)_UpdateEntity;
			if (REMK_Entity.Verified)
			{
				REMK_Entity.ZCHG_DATE = DateTime.Now;
				REMK_Entity.ZCHG_USER = ZZLOGON_ID;
				REMK_Entity.REMK_CODE = _Entity.REMK_CODE;
				REMK_Entity.REMK_NAME01 = _Entity.REMK_NAME01;
				REMK_Entity.REMK_CONTENT = _Entity.REMK_CONTENT;
				// Saved first, then the stored audit and security values are copied back to the
				// screen entity.
				Trans.SaveChanges(REMK_Entity);
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(REMK_Entity.ZADD_DATE);
				_Entity.UZADD_USER = REMK_Entity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(REMK_Entity.ZCHG_DATE);
				_Entity.UZCHG_USER = REMK_Entity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = REMK_Entity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = REMK_Entity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = REMK_Entity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = REMK_Entity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = REMK_Entity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = REMK_Entity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE="Verified";
			}
			else
			{
				_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataNotFd",""));
			}
		}
		else
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataNotFd",""));
		}
		return _Entity;
	}

	/// <summary>
	/// 依據傳入之資料物件，刪除某一筆資料
	/// </summary>
	/// <param name="_Entity">要刪除的資料物件</param>
	/// <returns>刪除某一筆資料</returns>
	public UID02137AE Delete(UID02137AE _Entity)
	{
		if (!(_DocsPermission.AccessRight("UID02137A",ZZLOGON_ID,"DELETE")))
		{
			_Entity.Exceptions.Add( new LogisticException("UID02137A","NotDeleteRight",""));
			return _Entity;
		}
		_Entity.ATVT_CODE="DELETE";
		// Unlike Update, an empty code returns at once.
		if (_Entity.REMK_CODE == "")
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataMiss",""));
			return _Entity;
		}
		objRetrieveEntity =new CriteriaRetrieve(typeof(REMKTBMEntity));
		objCondition = objRetrieveEntity.NewCondition();
		objCondition.Equals("REMK_CODE", _Entity.REMK_CODE);
		//加入刪除資料的權限條件
		_DataPermission.DeleteCondition(objCondition);
		EntityObject _DeleteEntity =Trans.RetrieveEntity(objRetrieveEntity);
		if (_DeleteEntity != null)
		{
			if (_DeleteEntity.Verified)
			{
				// A successful delete leaves Exceptions empty and DATA_STATUS_CODE unchanged.
				Trans.DeleteEntity(_DeleteEntity);
			}
			else
			{
				_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataNotFd",""));
				return _Entity;
			}
		}
		else
		{
			_Entity.Exceptions.Add( new LogisticException("REMK_CODE","DataNotFd",""));
		}
		return _Entity;
	}



	/// <summary>
	/// 依據傳入之資料物件進行不同業務邏輯處理
	/// </summary>
    /// <param name="_Entity">輸入彙總時的視窗查詢條件欄位。</param>
    /// <param name="cMethod">呼叫方法的資訊。</param>
	/// <returns>不同業務邏輯處理的結果</returns>
	public UID02137AE UserDefine(XEventArgs cMethod, UID02137AE _Entity)
	{
	// Returns the entity as received.
	return _Entity;
}
}
}
