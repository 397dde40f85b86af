/*
 * Handles requests on REMKTBM records (code, name, content): OnInit loads the view from the HTTP
 * context and copies its database name, event args and status into the action, Process opens a
 * writable StreamContext, hands it to the model and runs base.Process inside a try, and Render
 * writes the view out. Each event handler sends the view's entity to the model, takes the returned
 * entity into the view only when it succeeds, and always stores the returned exceptions for
 * display. Lookup state is kept in the view's panel store under "UID02137A" so that an ACTIVETAB
 * retrieve can restore it. Process reads DbName, so OnInit has to run before it.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

 
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using Ixlelin.Entity.CommonDB;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// The action ties a view (_UID02137AV), a model (_UID02137AM) and one shared _XEventArgs
    /// together; the handlers read and write the view's Entity, ZZVIEW_STATUS_CODE,
    /// ZZVIEW_STAGEU_CODE and Exceptions, and commit through the Trans that Process opens.
    /// </summary>
    public class UID02137AUI : BaseAction
    {
        /// <summary>
        /// Tag passed to every ZZTrace call in this class, so trace lines from this action can be
        /// told apart.
        /// </summary>
        private static readonly string ZFILE_NAME = "UID02137AC";
        private static readonly string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Shared by OnRetrieve and OnUserDef; each sets UDEF_CODE before calling the model, and
        /// the LOOKUP path also fills Data with the lookup text and column.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        private UID02137AM _UID02137AM = new UID02137AM();
        private WebLookup objWebLookup = new WebLookup();

        private WebOption objWebOption = new WebOption();
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        private ZZCaptions _Captions = new ZZCaptions();
        private UID02137AV _UID02137AV = new UID02137AV();

        public UID02137AUI()
            : base()
        {
        }

        /// <summary>
        /// Prepares the entity and event args by cDefined_Code, asks the model to retrieve, and
        /// takes the result into the view only when its DATA_STATUS_CODE is "Verified". Codes other
        /// than LOOKUP, PICKUP and ACTIVETAB, such as the "NEXT" sent by OnDelete, skip the
        /// preparation and retrieve with the view's current entity.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            UID02137AE objEntity = _UID02137AV.Entity;
            string cData = "";
            Spliter objSpliter = null;
            if ("LOOKUP" == cDefined_Code)
            {
                // An empty option means no column was chosen; the else branch then sends REMK_CODE
                // as the column.
                if ("" != _UID02137AV.ZZWebOption)
                {
                    if ("ZZLOOKUP_ANY_COLUMN" != _UID02137AV.ZZWebOption)
                    {
                    	_XEventArgs.Data["LOOKUP_DATA"] = _UID02137AV.ZZLookup;
                    	_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02137AV.ZZWebOption;
                        _UID02137AV.ZZPanels["UID02137A", "lookup"] = _UID02137AV.ZZLookup;
                        _UID02137AV.ZZPanels["UID02137A", "column"] = _UID02137AV.ZZWebOption;
                    }
                    else
                    {
                        // For the any-column option the column list becomes
                        // ";REMKTBM.REMK_CODE;REMKTBM.REMK_NAME01;REMKTBM.REMK_CONTENT", each name
                        // led by a semicolon, covering the three columns the entity maps.
                        cData = "";
                        cData += ";REMKTBM.REMK_CODE";
                        cData += ";REMKTBM.REMK_NAME01";
                        cData += ";REMKTBM.REMK_CONTENT";
                    	_XEventArgs.Data["LOOKUP_DATA"] = _UID02137AV.ZZLookup;
                    	_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cData;
                        _UID02137AV.ZZPanels["UID02137A", "lookup"] = _UID02137AV.ZZLookup;
                        // The panel store keeps the option marker, not the built list, so an
                        // ACTIVETAB restore gets "ZZLOOKUP_ANY_COLUMN" back and the next LOOKUP
                        // rebuilds the list.
                        _UID02137AV.ZZPanels["UID02137A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
            }
                else
            {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02137AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "REMK_CODE";
                    _UID02137AV.ZZPanels["UID02137A", "lookup"] = _UID02137AV.ZZLookup;
                    // The empty option is what gets saved here, while the model is sent REMK_CODE.
                    _UID02137AV.ZZPanels["UID02137A", "column"] = _UID02137AV.ZZWebOption;
            }
        }
            else if ("PICKUP" == cDefined_Code)
            {
                // The options are pieces separated by '|', each the Base64 of "REMK_CODE=<value>",
                // as PK_DATA encodes it.
                objSpliter = new Spliter(_UID02137AV.ZZEventOpts);
                objSpliter.Separator = '|';
                objSpliter.Separatorb = '=';
                objSpliter.DecodeBase64 = true;
                objSpliter.Split();
                objEntity.REMK_CODE = objSpliter["REMK_CODE"];
            }
            else if ("ACTIVETAB" == cDefined_Code)
            {
//===============================GET上一次Lookup 資訊
                _UID02137AV.ZZLookup = _UID02137AV.ZZPanels["UID02137A", "lookup"];
                // Besides the lookup text, restores the column option, stage, panel view status
                // and the saved REMK_CODE key that the retrieve below runs with.
                _UID02137AV.ZZWebOption = _UID02137AV.ZZPanels["UID02137A", "column"];
                _UID02137AV.ZZEventStage = _UID02137AV.ZZPanels["UID02137A", "stage"];
                oWebWxfPanel.VIEW_STATUS = _UID02137AV.ZZPanels.getVContexts("UID02137A", "view_status");
                objEntity.REMK_CODE = _UID02137AV.ZZPanels["UID02137A", "XREMK_CODE"];
            }

            // The traces around the model call record the status, each exception's Name, Logistic
            // and Refx, and the exception count.
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            UID02137AE retEntityObj = _UID02137AM.Retrieves(_XEventArgs, objEntity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + retEntityObj.DATA_STATUS_CODE);
            foreach (LogisticException item in retEntityObj.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + item.Name + " - " + item.Logistic + " - " + item.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + retEntityObj.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME, retEntityObj.REMK_CODE);
            // Both branches take the result only when the status is "Verified"; otherwise the view
            // keeps its earlier entity and status codes but still gets the new exceptions below.
            if ("LOOKUP" == cDefined_Code)
            {
                if (retEntityObj.DATA_STATUS_CODE == "Verified")
                {
                    _UID02137AV.Entity = retEntityObj;
                    _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                    _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;
                }
            }
            else
            {
                if (retEntityObj.DATA_STATUS_CODE == "Verified")
                {
                    _UID02137AV.Entity = retEntityObj;
                    _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                    _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;
                }
            }
            // Runs on every path, so a failed retrieve's exceptions reach the view even though its
            // entity is not taken.
            _UID02137AV.Exceptions = retEntityObj.Exceptions;
        }

        /// <summary>
        /// Gets default values for the view's entity from the model and commits only when the
        /// result carries no exceptions; Trans here is the context Process opens.
        /// </summary>
        public override void OnDefault()
        {
            UID02137AE retEntityObj = _UID02137AM.Default(_UID02137AV.Entity);

            if (retEntityObj.Exceptions.Count == 0)
            {
                // Commit comes before the view takes the entity, so if Commit throws, the view
                // keeps its old entity and Process rolls back; when there are exceptions nothing
                // is committed here and Process later closes the context.
                Trans.Commit();
                _UID02137AV.Entity = retEntityObj;
                _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;
            }
            _UID02137AV.Exceptions = retEntityObj.Exceptions;
        }

        /// <summary>
        /// Same flow as OnDefault with the model's Update, plus the same traces as OnRetrieve
        /// before deciding to commit.
        /// </summary>
        public override void OnUpdate()
        {
            UID02137AE retEntityObj = _UID02137AM.Update(_UID02137AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + retEntityObj.DATA_STATUS_CODE);
            foreach (LogisticException item in retEntityObj.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + item.Name + " - " + item.Logistic + " - " + item.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + retEntityObj.Exceptions.Count);

            if (retEntityObj.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02137AV.Entity = retEntityObj;
                _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;
            }
            _UID02137AV.Exceptions = retEntityObj.Exceptions;
        }

        /// <summary>
        /// Same flow as OnUpdate, using the model's AddNew instead.
        /// </summary>
        public override void OnAddNew()
        {
            UID02137AE retEntityObj = _UID02137AM.AddNew(_UID02137AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + retEntityObj.DATA_STATUS_CODE);
            foreach (LogisticException item in retEntityObj.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + item.Name + " - " + item.Logistic + " - " + item.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + retEntityObj.Exceptions.Count);

            if (retEntityObj.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02137AV.Entity = retEntityObj;
                _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;
            }
            _UID02137AV.Exceptions = retEntityObj.Exceptions;
        }

        /// <summary>
        /// After a delete with no exceptions, commits and reloads by OnRetrieve("NEXT"), which
        /// passes the deleted entity to the model as its key.
        /// </summary>
        public override void OnDelete()
        {
            UID02137AE retEntityObj = _UID02137AM.Delete(_UID02137AV.Entity);

            if (retEntityObj.Exceptions.Count == 0)
            {
                Trans.Commit();
                // OnRetrieve stores its own exceptions on the view, but the assignment after this
                // block replaces them with the delete result's list, which is empty on this path,
                // so the view ends with no exceptions.
                OnRetrieve("NEXT");
                _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;
            }
            _UID02137AV.Exceptions = retEntityObj.Exceptions;
        }

        /// <summary>
        /// Passes the action and defined codes, the current view status and sender "UID02137A" to
        /// the model's UserDefine; unlike the other write handlers it calls no Commit.
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            // STATUS_CODE is read from the view before the result may overwrite
            // ZZVIEW_STATUS_CODE, so the model sees the status the request came in with.
            _XEventArgs.STATUS_CODE = _UID02137AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02137A";
            UID02137AE retEntityObj = _UID02137AM.UserDefine(_XEventArgs, _UID02137AV.Entity);

            if (retEntityObj.Exceptions.Count == 0)
            {
                _UID02137AV.Entity = retEntityObj;
                _UID02137AV.ZZVIEW_STATUS_CODE = _UID02137AV.ZZEventStatus;
                _UID02137AV.ZZVIEW_STAGEU_CODE = _UID02137AV.ZZEventStage;

                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
            _UID02137AV.Exceptions = retEntityObj.Exceptions;
        }

        /// <summary>
        /// Opens a writable StreamContext on DbName, shares it with the model, initializes the
        /// model and runs base.Process; any thrown exception becomes an entry in the view's
        /// Exceptions and triggers a rollback, and the context is closed in every case.
        /// </summary>
        public override void Process()
        {
            try
            {
                this.Trans = new StreamContext(this.DbName);
                this.Trans.Writeable = true;
                // The model must get Trans and ZZLiveBlock before Initialize runs, and all of this
                // comes before base.Process.
                _UID02137AM.Trans = this.Trans;
                _UID02137AM.ZZLiveBlock = _UID02137AV.ZZLiveBlock;
                _UID02137AM.Initialize();

                base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException ex)
            {
                 // A LogisticException is shown on the page as it is; any other exception is
                 // shown as SystemError, and its details go to the trace.
                 _UID02137AV.Exceptions.Add(ex);
                 ZZTrace.Error(ZFILE_NAME, ex);
                 // Rollback sits in its own try so a failing rollback is only traced and the
                 // exception already added stays the one reported.
                 try
                 {
                    this.Trans.RollBack();
                 }
                 catch(Exception objException)
                 {
                     ZZTrace.Error(ZFILE_NAME, objException);
                 }
            }
            catch (Exception ex)
            {
                 // The generic entry carries sender "UID02137A", the name SystemError and an empty
                 // third argument, so only the trace holds the original exception's details.
                 _UID02137AV.Exceptions.Add(new LogisticException("UID02137A", "SystemError", ""));
                 ZZTrace.Error(ZFILE_NAME, ex);
                 try
                 {
                    this.Trans.RollBack();
                 }
                 catch(Exception objException)
                 {
                     ZZTrace.Error(ZFILE_NAME, objException);
                 }
            }
            finally
            {
               // Close runs after a commit, a rollback or neither; a handler that only returned
               // exceptions reaches here with nothing committed.
               this.Trans.Close();
               ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

        /// <summary>
        /// Initializes the view from the HTTP context first, since DbName, event args, view status
        /// and logon ID are all read from it afterwards; setValue runs last, after the action and
        /// model have their values.
        /// </summary>
        public override void OnInit(HttpContext objHttpContext)
        {
            _UID02137AV.OnInit(objHttpContext);
            this.DbName = _UID02137AV.DbName;
            // Both this.DbName and base.DbName are set; Process builds its StreamContext from
            // this.DbName.
            base.DbName = _UID02137AV.DbName;
            base.ZZEventArgs = _UID02137AV.ZZEventArgs;
            base.ZZVIEW_STATUS_CODE = _UID02137AV.ZZVIEW_STATUS_CODE;
            _UID02137AM.ZZLOGON_ID = _UID02137AV.ZZLOGON_ID;
            _UID02137AV.setValue();
        }

        /// <summary>
        /// Calls the view's getValue before its Render, mirroring OnInit, where setValue runs after
        /// the view's OnInit.
        /// </summary>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            _UID02137AV.getValue();
            _UID02137AV.Render(objTextWriter);
        }
    }

    /// <summary>
    /// Holds one REMKTBM record (code, name, content) plus status, security and audit fields; every
    /// string starts as "" and Exceptions as an empty list, so no field here begins null.
    /// </summary>
    public class UID02137AE : EntityObject
    {
        private string _REMK_CODE = "";  //備註代號
        private string _REMK_NAME01 = "";  //備註名稱
        private string _REMK_CONTENT = "";  //備註內容
        /// <summary>
        /// Public list filled by the model; handlers copy it to the view and test Count == 0 to
        /// decide whether to commit.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _DATA_ATVT_CODE = "";
        /// <summary>
        /// Starts as "Unproven"; OnRetrieve takes a result into the view only once the model has
        /// set this to "Verified".
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        private string _ATVT_CODE = "";  //功能項目代號
        private string _P_DATA = "";
        private Wxf _Wxf = new Wxf();
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        private int _USECURITY_RIGHT = 50;
        private string _UZADD_DATE = "";  //建檔日期
        private string _UZADD_USER = "";  //建檔使用者
        private string _UZCHG_DATE = "";  //修改日期
        private string _UZCHG_USER = "";  //修改使用者

        /// <summary>
        /// These mappings tie the three record properties to REMKTBM columns, the same names the
        /// any-column lookup lists.
        /// </summary>
        [AttributeMapping(TableName="REMKTBM",ColumnName="REMK_CODE")]
        public string REMK_CODE
        {
            get { return _REMK_CODE; }
            set { _REMK_CODE = value; }
        }

        [AttributeMapping(TableName="REMKTBM",ColumnName="REMK_NAME01")]
        public string REMK_NAME01
        {
            get { return _REMK_NAME01; }
            set { _REMK_NAME01 = value; }
        }

        [AttributeMapping(TableName="REMKTBM",ColumnName="REMK_CONTENT")]
        public string REMK_CONTENT
        {
            get { return _REMK_CONTENT; }
            set { _REMK_CONTENT = value; }
        }

        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// Computed on each read, so it follows later changes to REMK_CODE; an empty code gives the
        /// Base64 of "REMK_CODE=" alone.
        /// </summary>
        public string PK_DATA
        {
            get { return ZZGeneral.Base64Encoder("REMK_CODE=" + REMK_CODE); }
        }

        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
    }
}
