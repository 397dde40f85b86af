/*
 * Builds and renders an edit and view screen for a REMKTBM record, with three input controls, a
 * lookup search and a paged grid, all registered on one Window. OnInit must run first: it reads
 * request status, opens a StreamContext on the database, gets the logon user and language from the
 * live-block manager, and then creates the panels, form controls, lookup options and grid.
 * setValue copies control text into the entity, and getValue copies the entity back into the
 * controls and panels. Render builds the toolbar, writes view status and stage back to status
 * data, applies any quick-lookup filter to the grid, and renders the window.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
	//REMKTBM_REMK_CODE
	//REMKTBM_REMK_NAME01
	//REMKTBM_REMK_CONTENT


	public class UID02137AV
	{

		/// <summary>
		/// Used as the tag on the trace calls in OnInit and Render.
		/// </summary>
		const string ZFILE_NAME ="UID02137AV";
		/// <summary>
		/// Passed to the grid panel as ZZMUKI_EDITION in OnInit.
		/// </summary>
		const string IXLELIN_EDITION = "MIN";
		XForm           oXForm;
		/// <summary>
		/// Trans is created in OnInit from DbName and handed to nearly every helper, and Render
		/// uses it too, so OnInit must run before Render.
		/// </summary>
		StreamContext	Trans ;

	
		/// <summary>
		/// This first instance is replaced in OnInit by the panels that dbTab creates, and the
		/// ZZPanels setter can replace it again.
		/// </summary>
		WebPanels       objWebPanels = new WebPanels();
		XEventArgs      objXEventArgs = new XEventArgs();

		/// <summary>
		/// Gets Trans in OnInit and then decides whether the security and audit captions are added
		/// to the form.
		/// </summary>
		ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		



		/// <summary>
		/// OnInit initializes this store from the HttpContext. setValue reads its "IsPostBack"
		/// entry, and Render writes the view status and stage back into it.
		/// </summary>
		XStatus			_STATUS_DATA = new XStatus();
		/// <summary>
		/// The lookup text is the search value and the option text is the chosen column or columns;
		/// both are exposed as ZZLookup and ZZWebOption, and Render filters the grid with them.
		/// </summary>
		WebLookup          _WebLookup        = new WebLookup();
		WebOption          _WebOption        = new WebOption();

		Window oWindow = new Window();

		/// <summary>
		/// Replaced in Render by the buttons that dbToolbar builds.
		/// </summary>
		WebBTNS 		  objWebBTNS        = new WebBTNS();
		WebCellsPanel         _WebCellsPanel        = new WebCellsPanel();

		/// <summary>
		/// These captions are laid out on the form only when the logon user passes the
		/// SECURITY_CODE access check, but getValue fills their text in every case.
		/// </summary>
		WebCaption objREMKTBM_USECURITY_CODE1 = new WebCaption();
		WebCaption objREMKTBM_USECURITY_CODE2 = new WebCaption();
		WebCaption objREMKTBM_USECURITY_CODE3 = new WebCaption();
		WebCaption objREMKTBM_USECURITY_CODE4 = new WebCaption();
		WebCaption objREMKTBM_USECURITY_CODE5 = new WebCaption();
		WebCaption objREMKTBM_USECURITY_CODE6 = new WebCaption();
		WebCaption objREMKTBM_UZADD_DATE = new WebCaption();
		WebCaption objREMKTBM_UZADD_USER = new WebCaption();
		WebCaption objREMKTBM_UZCHG_DATE = new WebCaption();
		WebCaption objREMKTBM_UZCHG_USER = new WebCaption();
		WebCaption objREMKTBM_USECURITY_RIGHT = new WebCaption();
		WebCaption objREMKTBM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Added to the form as a hidden control whatever the access check returns.
		/// </summary>
		WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		WebCaption objREMKTBM_XUID_CODE = new WebCaption();

		/// <summary>
		/// Collects the controls built for custom-defined fields in OnInit; nothing else here reads
		/// it.
		/// </summary>
		List<AComponent> _ZZCDFElect	 = new List<AComponent>();


		/// <summary>
		/// Handed to the window just before rendering.
		/// </summary>
		public List<LogisticException>    Exceptions       = new  List<LogisticException>();
		//###[Addition];
		private			string _ATVT_CODE = "";

		String                  UID_CODE   = "UID02137A";
		String                       _DbName     = "";
		/// <summary>
		/// Defaults to "NONE". The toolbars in Render use the entity's DATA_STATUS_CODE, not this
		/// field.
		/// </summary>
		string                      _DATA_STATUS_CODE = "NONE";

		string      _LOGON_LANG = "";
		string		    _ZZLiveBlock = "";
		string 	         _ZZEventOpts = "";
		string       _ZZVIEW_STATUS_CODE = "";
		string       _ZZVIEW_STAGEU_CODE = "";
		string           _ZZEventStatus = "";
		String             _ZZEventStage = "";
		string               _ZZEventArgs = "" ;
		string               _ZZLOGON_ID = "";
		XConvert          _Convert      = new XConvert();
		ZZCaptions    _Captions   = new ZZCaptions() ;



		/// <summary>
		/// Holds the record being shown. setValue, getValue and the Entity property read and
		/// replace it, and Render takes its data status and primary key from it.
		/// </summary>
		UID02137AE   _UID02137AEntity = new UID02137AE() ;


	
		WebTextBox objREMKTBM_REMK_CODE	 = new WebTextBox();
		WebTextBox objREMKTBM_REMK_NAME01	 = new WebTextBox();
		WebMemoBox objREMKTBM_REMK_CONTENT	 = new WebMemoBox();


		public UID02137AV()
		{
			
		}

	

		/// <summary>
		/// Copies the three input controls into the entity. On a first request, meaning IsPostBack
		/// is empty, a non-empty lnk_REMKTBM_REMK_CODE request value overrides the code: a first
		/// load with lnk value "A1" gives REMK_CODE "A1", while on a postback the text box value
		/// stands.
		/// </summary>
		public void setValue()
		{
			_UID02137AEntity.REMK_CODE =_Convert.ToString(objREMKTBM_REMK_CODE.Text); 
			if (_STATUS_DATA["IsPostBack"] == "")
			{
			if( ZZGeneral.XRequest("lnk_REMKTBM_REMK_CODE"  ) != "" )
			{
			_UID02137AEntity.REMK_CODE =  ZZGeneral.XRequest("lnk_REMKTBM_REMK_CODE" );
			}
			}
			_UID02137AEntity.REMK_NAME01 =_Convert.ToString(objREMKTBM_REMK_NAME01.Text); 
			_UID02137AEntity.REMK_CONTENT =_Convert.ToString(objREMKTBM_REMK_CONTENT.Text); 
		}


		/// <summary>
		/// Pushes the entity into the panel key XREMK_CODE and into every control. Only the three
		/// input fields go through _Convert; the audit and security captions take the entity values
		/// directly.
		/// </summary>
		public void getValue()
		{
			objWebPanels["UID02137A","XREMK_CODE"] = _Convert.ToString(_UID02137AEntity.REMK_CODE);
			objREMKTBM_REMK_CODE.Text = _Convert.ToString(_UID02137AEntity.REMK_CODE); 
			objREMKTBM_REMK_NAME01.Text = _Convert.ToString(_UID02137AEntity.REMK_NAME01); 
			objREMKTBM_REMK_CONTENT.Text = _Convert.ToString(_UID02137AEntity.REMK_CONTENT); 
			objREMKTBM_USECURITY_CODE1.Text = _UID02137AEntity.USECURITY_CODE1; 
			objREMKTBM_USECURITY_CODE2.Text = _UID02137AEntity.USECURITY_CODE2; 
			objREMKTBM_USECURITY_CODE3.Text = _UID02137AEntity.USECURITY_CODE3; 
			objREMKTBM_USECURITY_CODE4.Text = _UID02137AEntity.USECURITY_CODE4; 
			objREMKTBM_USECURITY_CODE5.Text = _UID02137AEntity.USECURITY_CODE5; 
			objREMKTBM_USECURITY_CODE6.Text = _UID02137AEntity.USECURITY_CODE6; 
			// USECURITY_RIGHT is the only entity value here that needs ToString before it is
			// assigned.
			objREMKTBM_USECURITY_RIGHT.Text = _UID02137AEntity.USECURITY_RIGHT.ToString(); 
			objREMKTBM_UZADD_DATE.Text = _UID02137AEntity.UZADD_DATE; 
			objREMKTBM_UZADD_USER.Text = _UID02137AEntity.UZADD_USER; 
			objREMKTBM_UZCHG_DATE.Text = _UID02137AEntity.UZCHG_DATE; 
			objREMKTBM_UZCHG_USER.Text = _UID02137AEntity.UZCHG_USER; 
		}

		/// <summary>
		/// Builds every component in a fixed order, and the window's own OnInit runs last, after
		/// all forms, lookups and panels are added.
		/// </summary>
		public void OnInit(HttpContext  objHttpContext)
		{
			UID_CODE = "UID02137A";
			// DbName must be set before the StreamContext below is created from it.
			DbName = ZZGeneral.DbName();
			
			_STATUS_DATA.OnInit(objHttpContext);

			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE ;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02137A" ;
			// Copies the event and view values out of status data into properties; Render later
			// writes the view status and stage back.
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"] ;
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"] ;
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"] ;
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"] ;
			ZZEventStage = _STATUS_DATA["ZZEventStage"] ;
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"] ;
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"] ;
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"] ;

			Trans = new StreamContext(DbName); 

			//###[Addition];

			ZZTrace.Debug(ZFILE_NAME , "...123456...---" + ZZLiveBlock);

			// The manager is a shared instance. Its DbName is set before the user's live block,
			// keyed by ZZLiveBlock, is read.
			XLiveManagement  _Manager = XLiveManagement.getInstance();
			_Manager.DbName = DbName;
			//############GET Login_ID 
			ZZLOGON_ID = _Manager[ZZLiveBlock].getValue("LOGON_ID");

			// The logon language falls back to the live block only when status data has none.
			if( LOGON_LANG == "" )
			{
			  	LOGON_LANG =_Manager[ZZLiveBlock].getValue("LOGON_LANG");
			}

			_Convert.ZZLiveBlock = ZZLiveBlock ;
			//______________Database construct________________

			_Convert.Trans = Trans;
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;

			_DocsPermission.Trans = Trans;

			// dbTab creates the panels for this screen code, and they replace objWebPanels before
			// they are added to the window.
			dbTab oZZWebTabs = new dbTab();
			oZZWebTabs.UID_CODE = UID_CODE;
			oZZWebTabs.Trans = Trans;
			oZZWebTabs.Create();
			objWebPanels = oZZWebTabs.Panels ;

			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;

			ZZSetting _Setting = new ZZSetting();
			_Setting.Trans = Trans;
			
			// Captions are loaded here, before any Caption call below.
			_Captions.LoadCaption();

			// The quick-search option list starts in VIEW status.
			_WebOption.Name = "Txt_Quick_Field" ;
			_WebOption.STATUS_CODE = "VIEW" ;
			_WebOption.VIEW_STATUS_CODE = "VIEW" ;
			// The ZZLOOKUP_ANY_COLUMN setting defaults to "YES". When it is true, an any-column
			// entry is added first and the option's STATUS_CODE and VIEW_STAGEU_CODE switch to
			// HIDDEN.
			bool _ZZLOOKUP_ANY_COLUMN = _Setting.getBoolean("ZZLOOKUP_ANY_COLUMN" , "YES");
			if(_ZZLOOKUP_ANY_COLUMN)
			{
			_WebOption.Add("ZZLOOKUP_ANY_COLUMN" ,  _Captions.Caption(UID_CODE,"lbl_ZZLOOKUP_ANY_COLUMN")); 
			_WebOption.STATUS_CODE = "HIDDEN" ;
			_WebOption.VIEW_STAGEU_CODE = "HIDDEN" ;
			}
			// Each option value is a table-qualified column name; Render builds its any-column
			// list from these same three names.
			_WebOption.Add("REMKTBM.REMK_CODE" ,  _Captions.Caption(UID_CODE,"lbl_REMK_CODE")); 
			_WebOption.Add("REMKTBM.REMK_NAME01" ,  _Captions.Caption(UID_CODE,"lbl_REMK_NAME01")); 
			_WebOption.Add("REMKTBM.REMK_CONTENT" ,  _Captions.Caption(UID_CODE,"lbl_REMK_CONTENT")); 

			_WebLookup.UGET_CODE = "QDD02137A" ;
			_WebLookup.Trans = Trans ;
			_WebLookup.DbName = DbName ;
			_WebLookup.XWebOption = _WebOption ;
			oWindow.AddLookUp(_WebLookup);

			XOption oZZOption = new XOption();
			oZZOption.UID_CODE = UID_CODE;
			oZZOption.Trans = Trans;

			XDepend oZZXDepend = new XDepend();
			oZZXDepend.UID_CODE = UID_CODE;
			oZZXDepend.Trans = Trans;

			ZZCDF oZZCDFS = new ZZCDF();
			oZZCDFS.UID_CODE = UID_CODE;
			oZZCDFS.Trans = Trans;

			// Index sets the order of the fixed controls: code at 102000, name at 103000, content
			// at 107000.
			oXForm = new XForm();
			oXForm.UID_CODE       = UID_CODE;
			oXForm.DbName = DbName;
			objREMKTBM_REMK_CODE.Name = "Txt_REMKTBM_REMK_CODE" ;
			objREMKTBM_REMK_CODE.OnBlurEvents = "" ;
			objREMKTBM_REMK_CODE.Length = 12 ;
			objREMKTBM_REMK_CODE.Height = 0 ;
			objREMKTBM_REMK_CODE.Decimal_Point = 0 ;
			// The code is editable only in ADDNEW, is not compulsory and is 12 long. The name is
			// compulsory, and both name and content are editable in ADDNEW and UPDATE.
			objREMKTBM_REMK_CODE.STATUS_CODE = "ADDNEW" ;
			objREMKTBM_REMK_CODE.Compulsory = false ;
			objREMKTBM_REMK_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_REMK_CODE");
			objREMKTBM_REMK_CODE.COLSPAN = 1 ;
			objREMKTBM_REMK_CODE.ROWSPAN = 1 ;
			objREMKTBM_REMK_CODE.Index = 102000 ;
			objREMKTBM_REMK_CODE.NEW_LINE = true;
			objREMKTBM_REMK_CODE.NEW_CELL = true;
			objREMKTBM_REMK_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objREMKTBM_REMK_CODE);

			objREMKTBM_REMK_NAME01.Name = "Txt_REMKTBM_REMK_NAME01" ;
			objREMKTBM_REMK_NAME01.OnBlurEvents = "" ;
			objREMKTBM_REMK_NAME01.Length = 30 ;
			objREMKTBM_REMK_NAME01.Height = 0 ;
			objREMKTBM_REMK_NAME01.Decimal_Point = 0 ;
			objREMKTBM_REMK_NAME01.STATUS_CODE = "ADDNEW,UPDATE" ;
			objREMKTBM_REMK_NAME01.Compulsory = true ;
			objREMKTBM_REMK_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_REMK_NAME01");
			objREMKTBM_REMK_NAME01.COLSPAN = 1 ;
			objREMKTBM_REMK_NAME01.ROWSPAN = 1 ;
			objREMKTBM_REMK_NAME01.Index = 103000 ;
			objREMKTBM_REMK_NAME01.NEW_LINE = true;
			objREMKTBM_REMK_NAME01.NEW_CELL = true;
			objREMKTBM_REMK_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objREMKTBM_REMK_NAME01);

			objREMKTBM_REMK_CONTENT.Name = "Txt_REMKTBM_REMK_CONTENT" ;
			objREMKTBM_REMK_CONTENT.OnBlurEvents = "" ;
			objREMKTBM_REMK_CONTENT.Length = 60 ;
			// Height 10 makes the content a multi-line memo of length 60.
			objREMKTBM_REMK_CONTENT.Height = 10 ;
			objREMKTBM_REMK_CONTENT.Decimal_Point = 0 ;
			objREMKTBM_REMK_CONTENT.STATUS_CODE = "ADDNEW,UPDATE" ;
			objREMKTBM_REMK_CONTENT.Compulsory = false ;
			objREMKTBM_REMK_CONTENT.Caption = _Captions.Caption(UID_CODE, "lbl_REMK_CONTENT");
			objREMKTBM_REMK_CONTENT.COLSPAN = 1 ;
			objREMKTBM_REMK_CONTENT.ROWSPAN = 1 ;
			objREMKTBM_REMK_CONTENT.Index = 107000 ;
			objREMKTBM_REMK_CONTENT.NEW_LINE = true;
			objREMKTBM_REMK_CONTENT.NEW_CELL = true;
			objREMKTBM_REMK_CONTENT.LINE_REVEAL = false;
			oXForm.AddObject(objREMKTBM_REMK_CONTENT);
			// Each custom-defined field gets its own control.
			oZZCDFS.Process();
			AComponent oWebElement;
			foreach(VContexts oZZCDF in oZZCDFS.ZZCDFS  )  
			{
				// The field's type CDF_TP_CODE picks the control: D date, L check box, N float.
				// Any CDF that matches none of them becomes a text box.
				if(oZZCDF.getValue("CDF_TP_CODE") == "D")
					oWebElement	= new  WebDateBox();
				else if(oZZCDF.getValue("CDF_TP_CODE") == "L")
					oWebElement	= new  WebCheckBox();
				else if(oZZCDF.getValue("CDF_TP_CODE") == "N")
					oWebElement	= new  WebFloatBox();
				else
					oWebElement	= new  WebTextBox();
				// Controls are named "Txt_CDF_" plus the field code. A field is compulsory when
				// its column is not nullable, and ORDINAL places it among the fixed indexes.
				oWebElement.Name = "Txt_CDF_" + oZZCDF.getValue("CDF_CODE") ;
				oWebElement.Length = oZZCDF.getInteger("CDF_LENGTH") ;
				oWebElement.Height = 1 ;
				oWebElement.Decimal_Point = oZZCDF.getInteger("DECIMAL_POINT") ;
				oWebElement.STATUS_CODE = oZZCDF.getValue("STATUS_CODE") ;
				oWebElement.Compulsory = ! oZZCDF.getBoolean("COLUMN_NULLABLE") ;
				// A field with a LABEL_ID takes its caption from the caption table; otherwise it
				// uses CDF_NAME01.
				if( oZZCDF.getValue("LABEL_ID")  != "" )
				{
				oWebElement.Caption = _Captions.Caption(UID_CODE, oZZCDF.getValue("LABEL_ID") );
				}
				else
				oWebElement.Caption = oZZCDF.getValue("CDF_NAME01") ;
				oWebElement.COLSPAN = 1 ;
				oWebElement.ROWSPAN = 1 ;
				oWebElement.Index = oZZCDF.getInteger("ORDINAL") ;
				oWebElement.NEW_LINE = true;
				oWebElement.NEW_CELL = true;
				oWebElement.LINE_REVEAL = false;
				_ZZCDFElect.Add(oWebElement) ;
				oXForm.AddObject(oWebElement);
			}
			// The security and audit captions are added only when the logon user passes the
			// SECURITY_CODE access check for this screen.
			if( _DocsPermission.AccessRight(UID_CODE,this.ZZLOGON_ID ,"SECURITY_CODE" ) )
			{
			// NEW_LINE is set true on the first caption of each pair and left unset on the second.
			objREMKTBM_USECURITY_CODE1.NEW_LINE = true;
			objREMKTBM_USECURITY_CODE1.Name = "Txt_REMKTBM_USECURITY_CODE1" ;
			objREMKTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
			oXForm.AuthObject(objREMKTBM_USECURITY_CODE1);

			objREMKTBM_USECURITY_CODE2.Name = "Txt_REMKTBM_USECURITY_CODE2" ;
			objREMKTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
			oXForm.AuthObject(objREMKTBM_USECURITY_CODE2);

			objREMKTBM_USECURITY_CODE3.NEW_LINE = true;
			objREMKTBM_USECURITY_CODE3.Name = "Txt_REMKTBM_USECURITY_CODE3" ;
			objREMKTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
			oXForm.AuthObject(objREMKTBM_USECURITY_CODE3);

			objREMKTBM_USECURITY_CODE4.Name = "Txt_REMKTBM_USECURITY_CODE4" ;
			objREMKTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
			oXForm.AuthObject(objREMKTBM_USECURITY_CODE4);

			objREMKTBM_USECURITY_CODE5.NEW_LINE = true;
			objREMKTBM_USECURITY_CODE5.Name = "Txt_REMKTBM_USECURITY_CODE5" ;
			objREMKTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
			oXForm.AuthObject(objREMKTBM_USECURITY_CODE5);

			objREMKTBM_USECURITY_CODE6.Name = "Txt_REMKTBM_USECURITY_CODE6" ;
			objREMKTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
			oXForm.AuthObject(objREMKTBM_USECURITY_CODE6);

			objREMKTBM_USECURITY_RIGHT.NEW_LINE = true;
			objREMKTBM_USECURITY_RIGHT.Name = "Txt_REMKTBM_USECURITY_RIGHT" ;
			objREMKTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
			oXForm.AuthObject(objREMKTBM_USECURITY_RIGHT);

			// The stage caption has NEW_LINE false, and its text is set in Render from the view
			// stage.
			objREMKTBM_USTAGE_CODE.NEW_LINE = false;
			objREMKTBM_USTAGE_CODE.Name = "Txt_REMKTBM_USTAGE_CODE" ;
			objREMKTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
			oXForm.AuthObject(objREMKTBM_USTAGE_CODE);

			objREMKTBM_UZADD_DATE.NEW_LINE = true;
			objREMKTBM_UZADD_DATE.Name = "Txt_REMKTBM_UZADD_DATE" ;
			objREMKTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
			oXForm.AuthObject(objREMKTBM_UZADD_DATE);

			objREMKTBM_UZADD_USER.Name = "Txt_REMKTBM_UZADD_USER" ;
			objREMKTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
			oXForm.AuthObject(objREMKTBM_UZADD_USER);

			objREMKTBM_UZCHG_DATE.NEW_LINE = true;
			objREMKTBM_UZCHG_DATE.Name = "Txt_REMKTBM_UZCHG_DATE" ;
			objREMKTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
			oXForm.AuthObject(objREMKTBM_UZCHG_DATE);

			objREMKTBM_UZCHG_USER.Name = "Txt_REMKTBM_UZCHG_USER" ;
			objREMKTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
			oXForm.AuthObject(objREMKTBM_UZCHG_USER);
			}
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE" ;
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE ,"lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			// Index 102002 places the hidden box just after the code field at 102000.
			objDATA_VFS_UXDIR_CODE.Index = 102002 ;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN" ;
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			// Added outside the access check, with its text fixed to the screen code.
			objREMKTBM_XUID_CODE.NEW_LINE = true;
			objREMKTBM_XUID_CODE.Name = "Txt_REMKTBM_XUID_CODE" ;
			objREMKTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			objREMKTBM_XUID_CODE.Text = "UID02137A";
			oXForm.AuthObject(objREMKTBM_XUID_CODE);
			_Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			// Dependencies are processed after every control is on the form.
			oZZXDepend.Process();
			oXForm.AddXDepend(oZZXDepend.Depends) ;

			oWindow.AddWebForm(oXForm);

			// The grid is tied to query QID02137A, shows 15 rows a page and is rendered.
			// WxfLook_Up is set after the grid's OnInit call.
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION ;
			_WebCellsPanel.Name = "Wxf" ;
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02137A" ;
			_WebCellsPanel.STATUS_CODE = "VIEW" ;
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName ;
			_WebCellsPanel.PageSize = 15 ;
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up=true;

			if( _WebCellsPanel.USQL_CODE != "" )
			{
			oWindow.AddWxfPanel(_WebCellsPanel);
			} 

			oWindow.DbName = DbName ;
			// Called last so the window starts with everything registered.
			oWindow.OnInit(objHttpContext);
		}

		
		/// <summary>
		/// Needs OnInit and any setValue or Entity assignment done first, because the toolbars and
		/// grid read the entity's DATA_STATUS_CODE and PK_DATA.
		/// </summary>
		public void Render(HtmlTextWriter objTextWriter)
		{
			objWebPanels.setValue("UID02137A" ,"view_status" , _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02137A" ,"stage" ] = ZZVIEW_STAGEU_CODE ;

			// The BASIC toolbar's buttons depend on the entity's data status, and it supplies the
			// buttons that the window shows.
			dbToolbar oZZWebBTNS = new dbToolbar();
			oZZWebBTNS.BTNS_CODE = "BASIC;";
			oZZWebBTNS.UID_CODE = UID_CODE;
			oZZWebBTNS.Trans = Trans;
			oZZWebBTNS.DATA_STATUS_CODE = _UID02137AEntity.DATA_STATUS_CODE;
			oZZWebBTNS.Process();
			objWebBTNS = oZZWebBTNS.XWebBTNS;

			ZZBTNS oZZBTNS = new ZZBTNS();
			oZZBTNS.BTNS_CODE = "UID02137A_FUNS;Basic_VFS" ;
			oZZBTNS.UID_CODE = UID_CODE;
			oZZBTNS.BTN_CLASS_CODE = "FUNS" ;
			oZZBTNS.Trans = Trans;
			oZZBTNS.DATA_STATUS_CODE = _UID02137AEntity.DATA_STATUS_CODE;
			oZZBTNS.Process();
			if(oZZBTNS.BTNS != null )
			{
			}

			ZZBTNS oZZPRINT = new ZZBTNS();
			oZZPRINT.BTNS_CODE = "ADVANCE;UID02137A" ;
			oZZPRINT.UID_CODE = UID_CODE;
			oZZPRINT.BTN_CLASS_CODE = "PRINT" ;
			oZZPRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			oZZPRINT.Trans = Trans;
			oZZPRINT.DATA_STATUS_CODE = _UID02137AEntity.DATA_STATUS_CODE;
			oZZPRINT.Process();
			if(oZZPRINT.BTNS != null )
			{
			}
			oWindow.AddToolBar(objWebBTNS);

		objREMKTBM_USTAGE_CODE.Text= ZZVIEW_STAGEU_CODE ;

			// View status and stage are written back to status data and then passed to the window
			// and the grid.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE ;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE ;
			_WebCellsPanel.Trans = Trans ;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE ;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE ;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs ;
			// Passes the entity's primary key to the grid as Pointer_Value.
			_WebCellsPanel.Pointer_Value = _UID02137AEntity.PK_DATA ;

			if( _WebCellsPanel.USQL_CODE  != "" )
			{

			// The grid is filtered only when both the option and the lookup text are non-empty.
			if( _WebOption.Text != "" && _WebLookup.Text != "" ) 
			{
			// Gives ";REMKTBM.REMK_CODE;REMKTBM.REMK_NAME01;REMKTBM.REMK_CONTENT", starting with a
			// separator.
			string _Quick_Field = "";
			_Quick_Field	= _Quick_Field + ";" + "REMKTBM.REMK_CODE"  ;
			_Quick_Field	= _Quick_Field + ";" + "REMKTBM.REMK_NAME01"  ;
			_Quick_Field	= _Quick_Field + ";" + "REMKTBM.REMK_CONTENT"  ;
			ZZTrace.Error(ZFILE_NAME , "lookup_xxxxxx"+_WebOption.Text);
			// Option text containing ";" is passed on as an any-column list. Exactly
			// "ZZLOOKUP_ANY_COLUMN" searches the three fields above. Anything else is one column:
			// option "REMKTBM.REMK_NAME01" with lookup "ab" calls AddXWhereClause("",
			// "REMKTBM.REMK_NAME01", "ab").
			if( _WebOption.Text.IndexOf(";") >= 0 )
			{
			_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN" , _WebOption.Text , _WebLookup.Text ) ;
			} 
			else if( _WebOption.Text == "ZZLOOKUP_ANY_COLUMN" )
			{
			_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN" , _Quick_Field , _WebLookup.Text ) ;
			}
			else 
			{
			_WebCellsPanel.AddXWhereClause("" , _WebOption.Text , _WebLookup.Text ) ;
			} 
			}

			}
			// Runs after the where clauses so the filter applies to this page of rows.
			_WebCellsPanel.Process();

			// The window gets the status store, screen code, Trans and exceptions just before it
			// renders.
			oWindow.WindowsStatus = this._STATUS_DATA;


			oWindow.UID_CODE = 	"UID02137A";
			oWindow.Template = 	"";
			oWindow.Trans    = 	Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);
		}
		
		
		//###[Capital];

		public UID02137AE Entity
		{
			// Replacing the entity changes what getValue shows and what Render passes to the
			// toolbars and grid.
			get{return _UID02137AEntity;}
			set{_UID02137AEntity = value;}
		}
		public string ZZLookup
		{			
			// Lookup text that Render uses as the search value.
			get{ return _WebLookup.Text;}
			set{_WebLookup.Text = value;}			
		}
		public string ZZWebOption
		{			
			// Option text that Render uses to choose between the column and any-column filters.
			get{return _WebOption.Text;}
			set{_WebOption.Text = value ;}			
		}
		public WebPanels ZZPanels
		{			
			get{return objWebPanels ;}
			set{objWebPanels = value ;}			
		}


		public string DbName 
		{
			// Overwritten in OnInit from ZZGeneral, so a value set earlier does not survive.
			get{return _DbName;}
			set{_DbName = value;}
		}
		public string ZZLiveBlock
		{
			// Read from status data in OnInit; it keys the live-block lookup and is given to
			// _Convert and the window.
			get{return _ZZLiveBlock;}
			set{_ZZLiveBlock = value;}			
		}

	public string ZZLOGON_ID 
	{
		get{return _ZZLOGON_ID;}
		set{_ZZLOGON_ID = value;}
	}
	public string ZZEventOpts
	{
		get{return _ZZEventOpts; }
		set{_ZZEventOpts = value; }
	}
	public string ZZVIEW_STATUS_CODE
	{
		// Read from status data in OnInit, then written back in Render and given to the window and
		// the grid.
		get{return _ZZVIEW_STATUS_CODE; }
		set{_ZZVIEW_STATUS_CODE = value; }
	}
	public string ZZVIEW_STAGEU_CODE
	{
		// Also becomes the panel "stage" value and the stage caption's text in Render.
		get{return _ZZVIEW_STAGEU_CODE; }
		set{_ZZVIEW_STAGEU_CODE = value; }
	}
	public string ZZEventStatus
	{
		get{return _ZZEventStatus; }
		set{_ZZEventStatus = value; }
	}
	public string ZZEventStage
	{
		get{return _ZZEventStage; }
		set{_ZZEventStage = value; }
	}
	public string ZZEventArgs
	{
		// Passed to the grid in Render.
		get{return _ZZEventArgs; }
		set{_ZZEventArgs = value; }
	}
	public string LOGON_LANG
	{
		// Empty after status data means OnInit falls back to the live block's LOGON_LANG.
		get{return _LOGON_LANG; }
		set{_LOGON_LANG = value; }
	}
	//######[Addition]
	public string ATVT_CODE 
	{
		get{return _ATVT_CODE; }
		set{_ATVT_CODE = value; }
	}	
	public string DATA_STATUS_CODE 
	{
		// Only this property reads or writes the field; the toolbars take the entity's value
		// instead.
		get{return _DATA_STATUS_CODE; }
		set{_DATA_STATUS_CODE = value; }
	}	
	}
}
