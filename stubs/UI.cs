// Stand-in for the in-house web UI (Ixlelin.Framework.UI), which no registry serves: the request
// handler, the window with its form, lookup, toolbar and paged list, written as one plain HTML page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The page's IHttpHandler: OnInit, Process (ZZEventArgs to a handler), Render.
	/// </summary>
	public class BaseAction : IHttpHandler, IRequiresSessionState
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			OnInit(context);
			Process();
			context.Response.ContentType = "text/html";
			HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
			Render(writer);
			writer.Flush();
		}

		public virtual void Process()
		{
			string[] args = ZZEventArgs.Split(';');
			string code = args.Length > 1 ? args[1] : "";
			switch (args[0])
			{
				case "":
				case "RETRIEVE": OnRetrieve(code); break;
				case "DEFAULT": OnDefault(); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				default: OnUserDef(args[0], code); break;
			}
		}

		public virtual void OnInit(HttpContext context) { }
		public virtual void Render(HtmlTextWriter writer) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
	}

	public class XStatus : VContexts
	{
		internal static readonly string[] Events = { "ZZEventArgs", "ZZEventOpts", "ZZEventStatus" };
		private static readonly string[] Fields = Events.Concat(new[] { "ZZLiveBlock", "LOGON_LANG", "ZZEventStage", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" }).ToArray();

		public void OnInit(HttpContext context)
		{
			foreach (string name in Fields) this[name] = context.Request[name];
		}
	}

	public class WebPanels
	{
		private readonly Dictionary<string, object> _Items = new Dictionary<string, object>();

		private object Find(string page, string item)
		{
			object value;
			_Items.TryGetValue(page + "." + item, out value);
			return value;
		}

		public string this[string page, string item]
		{
			get { return Find(page, item) as string ?? ""; }
			set { _Items[page + "." + item] = value; }
		}

		public void setValue(string page, string item, VContexts value) { _Items[page + "." + item] = value; }

		public VContexts getVContexts(string page, string item)
		{
			return Find(page, item) as VContexts ?? new VContexts();
		}
	}

	public class dbTab : BLogic
	{
		public string UID_CODE = "";
		public WebPanels Panels;

		// The page's WebPanels, kept in the ASP.NET session.
		public void Create()
		{
			HttpSessionState session = HttpContext.Current == null ? null : HttpContext.Current.Session;
			Panels = (session == null ? null : session["ZZPanels." + UID_CODE] as WebPanels) ?? new WebPanels();
			if (session != null) session["ZZPanels." + UID_CODE] = Panels;
		}
	}

	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public string OnBlurEvents = "";
		public int Length;
		public int Height;
		public int Decimal_Point;
		public int COLSPAN;
		public int ROWSPAN;
		public int Index;
		public bool Compulsory;
		public bool NEW_LINE;
		public bool NEW_CELL;
		public bool LINE_REVEAL;

		internal static string Enc(string text) { return HttpUtility.HtmlEncode(text); }

		internal static string Hidden(string name, string value)
		{
			return "<input type=\"hidden\" name=\"" + name + "\" value=\"" + Enc(value) + "\">";
		}

		// Whether the view status (empty counts as VIEW) is in the comma list.
		internal static bool In(string list, string status)
		{
			return ("," + list + ",").Contains("," + (status == "" ? "VIEW" : status) + ",");
		}

		protected virtual string Kind
		{
			get { return "type=\"text\""; }
		}

		protected virtual string Input()
		{
			return "<input " + Kind + " name=\"" + Name + "\" size=\"" + Length + "\" value=\"" + Enc(Text) + "\">";
		}

		// Hidden when STATUS_CODE is HIDDEN, editable while the view status is in it, else read-only and still posted.
		public virtual string Html(string status)
		{
			if (STATUS_CODE == "HIDDEN") return Hidden(Name, Text);
			return In(STATUS_CODE, status) ? Input() : "<span>" + Enc(Text) + "</span>" + Hidden(Name, Text);
		}
	}

	public class WebTextBox : AComponent
	{
	}

	public class WebMemoBox : AComponent
	{
		protected override string Input()
		{
			return "<textarea name=\"" + Name + "\" rows=\"" + Height + "\" cols=\"" + Length + "\">" + Enc(Text) + "</textarea>";
		}
	}

	public class WebDateBox : AComponent
	{
		protected override string Kind
		{
			get { return "type=\"date\""; }
		}
	}

	public class WebFloatBox : AComponent
	{
		protected override string Kind
		{
			get { return "type=\"number\" step=\"any\""; }
		}
	}

	public class WebCheckBox : AComponent
	{
		protected override string Input()
		{
			return "<input type=\"checkbox\" name=\"" + Name + "\" value=\"Y\"" + (Text == "Y" ? " checked" : "") + ">";
		}
	}

	public class WebHideBox : AComponent
	{
		public override string Html(string status) { return Hidden(Name, Text); }
	}

	public class WebCaption : AComponent
	{
		public override string Html(string status) { return "<span>" + Enc(Text) + "</span>"; }
	}

	public class WebOption : AComponent
	{
		private readonly List<KeyValuePair<string, string>> _Choices = new List<KeyValuePair<string, string>>();
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";

		public void Add(string value, string caption)
		{
			_Choices.Add(new KeyValuePair<string, string>(value, caption));
		}

		protected override string Input()
		{
			return "<select name=\"" + Name + "\">" + string.Concat(_Choices.Select(c =>
				"<option value=\"" + Enc(c.Key) + "\"" + (c.Key == Text ? " selected" : "") + ">" + Enc(c.Value) + "</option>")) + "</select>";
		}

		// When HIDDEN it posts its Text or, while that is empty, its first choice.
		public override string Html(string status)
		{
			if (STATUS_CODE == "HIDDEN" && Text == "" && _Choices.Count > 0) Text = _Choices[0].Key;
			return base.Html(status);
		}
	}

	public class WebLookup : AComponent
	{
		public string UGET_CODE = "";
		public string DbName = "";
		public StreamContext Trans;
		public WebOption XWebOption = new WebOption();

		public WebLookup()
		{
			Name = "Txt_Quick_Lookup";
			Length = 20;
			STATUS_CODE = "VIEW";
		}
	}

	public class XForm
	{
		private readonly List<AComponent> _Objects = new List<AComponent>();
		private readonly List<AComponent> _AuthObjects = new List<AComponent>();
		public string UID_CODE = "";
		public string DbName = "";

		public void AddObject(AComponent component) { _Objects.Add(component); }
		public void AuthObject(AComponent component) { _AuthObjects.Add(component); }
		public void AddXDepend(List<VContexts> depends) { }

		// The objects by Index, then the auth objects in order.
		internal IEnumerable<AComponent> Controls
		{
			get { return _Objects.OrderBy(o => o.Index).Concat(_AuthObjects); }
		}
	}

	public class WebBTNS
	{
		public List<VContexts> Buttons = new List<VContexts>();
	}

	/// <summary>
	/// The buttons of each set in BTNS_CODE from the button table, less those that need a Verified
	/// record while there is none; BTNS is null when there are none.
	/// </summary>
	public class ZZBTNS : BLogic
	{
		public string UID_CODE = "";
		public string BTNS_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string DATA_STATUS_CODE = "";
		public WebBTNS BTNS;

		public void Process()
		{
			WebBTNS buttons = new WebBTNS();
			foreach (string set in BTNS_CODE.Split(';'))
				buttons.Buttons.AddRange(Trans.Query("SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", set)
					.Where(b => !b.getBoolean("NEED_VERIFIED") || DATA_STATUS_CODE == "Verified"));
			BTNS = buttons.Buttons.Count > 0 ? buttons : null;
		}
	}

	public class dbToolbar : ZZBTNS
	{
		public WebBTNS XWebBTNS
		{
			get { return BTNS ?? new WebBTNS(); }
		}
	}

	/// <summary>
	/// The list of USQL_CODE's rows, PageSize a page, each row a PICKUP of its PK_DATA.
	/// </summary>
	public class WebCellsPanel : BLogic
	{
		private readonly List<string[]> _Clauses = new List<string[]>();
		public string ZZMUKI_EDITION = "";
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public string DbName = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public bool IsRender;
		public bool WxfLook_Up;
		public int PageSize;
		public VContexts VIEW_STATUS = new VContexts();
		internal string Html = "";

		public void OnInit(HttpContext context)
		{
			VIEW_STATUS["PAGE"] = context.Request[Name + "_PAGE"];
			ZZLOGON_ID = XLiveManagement.getInstance()[context.Request["ZZLiveBlock"]].getValue("LOGON_ID");
		}

		public void AddXWhereClause(string kind, string columns, string text)
		{
			_Clauses.Add(new[] { kind, columns, text });
		}

		// Nothing for a user without ACCESS on the page, as Search does.
		public void Process()
		{
			ZZDocsPermission docs = new ZZDocsPermission();
			docs.Trans = Trans;
			if (!docs.AccessRight(UID_CODE, ZZLOGON_ID, "ACCESS")) return;
			ZZSQLStatement statement = new ZZSQLStatement();
			statement.Trans = Trans;
			statement.UID_CODE = UID_CODE;
			statement.Process(USQL_CODE);
			ZZQLite lite = statement.oZZQLite;
			foreach (string[] clause in _Clauses) lite.AddXWhereClause(clause[0], clause[1], clause[2]);
			lite.Make();
			QueryRows rows = new QueryRows(Trans);
			rows.CommandText = lite.SQLStatement;
			rows.Open();
			Wxf wxf = new Wxf();
			wxf.XDeclareStart();
			foreach (AttributeMapping column in lite.AttributeMappings) wxf.XDeclare(column);
			wxf.XDeclareFinal();
			ZZCOLUMN zCol = new ZZCOLUMN();
			zCol.Trans = Trans;
			List<bool> keys = wxf.Columns.Select(c => { zCol.getDefault(c.TableName, c.ColumnName); return zCol.PK_COLUMN_BIT; }).ToList();
			for (; !rows.EOF; rows.MoveNext())
			{
				wxf.AddNew();
				List<string> pk = new List<string>();
				for (int j = 0; j < wxf.Columns.Count; j++)
				{
					wxf[wxf.Columns[j].Name] = rows[j];
					if (keys[j]) pk.Add(ZZGeneral.Base64Encoder(wxf.Columns[j].ColumnName + "=" + rows[j]));
				}
				wxf.PK_DATA = string.Join("|", pk);
				wxf.Update();
			}
			rows.Close();

			int pages = Math.Max(1, (wxf.Rows.Count + PageSize - 1) / PageSize);
			int page = Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), pages);
			VIEW_STATUS["PAGE"] = page.ToString();
			ZZCaptions captions = new ZZCaptions();
			captions.DbName = DbName;
			captions.LoadCaption();
			StringBuilder html = new StringBuilder("<table class=\"list\"><tr>");
			foreach (AttributeMapping column in wxf.Columns) html.Append("<th>" + AComponent.Enc(captions.Caption(UID_CODE, "lbl_" + column.ColumnName)) + "</th>");
			foreach (Dictionary<string, object> row in wxf.Rows.Skip((page - 1) * PageSize).Take(PageSize))
			{
				html.Append("</tr><tr" + ((string)row["PK_DATA"] == Pointer_Value ? " class=\"pointer\"" : "") + " onclick=\"" + Window.Click("RETRIEVE;PICKUP", (string)row["PK_DATA"], "VIEW") + "\">");
				foreach (AttributeMapping column in wxf.Columns) html.Append("<td>" + AComponent.Enc(Convert.ToString(row[column.Name])) + "</td>");
			}
			html.Append("</tr></table>" + AComponent.Hidden(Name + "_PAGE", page.ToString()) + PageButton("&lt;", page - 1) + " " + page + " / " + pages + " " + PageButton("&gt;", page + 1));
			Html = html.ToString();
		}

		private string PageButton(string caption, int page)
		{
			return "<button type=\"button\" onclick=\"var f=this.form;f." + Name + "_PAGE.value='" + page + "';f.submit()\">" + caption + "</button>";
		}
	}

	/// <summary>
	/// One HTML page: a form posting to the page with the status fields, the toolbar, the
	/// messages, the lookup, the form's controls and the list.
	/// </summary>
	public class Window : BLogic
	{
		private WebLookup _Lookup;
		private XForm _Form;
		private WebCellsPanel _WxfPanel;
		private WebBTNS _ToolBar = new WebBTNS();
		public string UID_CODE = "";
		public string DbName = "";
		public string LOGON_LANG = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string Template = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();

		public void AddPanels(WebPanels panels) { }
		public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
		public void AddWebForm(XForm form) { _Form = form; }
		public void AddWxfPanel(WebCellsPanel panel) { _WxfPanel = panel; }
		public void AddToolBar(WebBTNS buttons) { _ToolBar = buttons; }

		// A one-line onclick that fills the event fields and submits.
		internal static string Click(string args, string opts, string status)
		{
			return AComponent.Enc("var f=this.form;f.ZZEventArgs.value='" + args + "';f.ZZEventOpts.value='" + opts + "';f.ZZEventStatus.value='" + status + "';f.submit()");
		}

		// Gives each control its posted value.
		public void OnInit(HttpContext context)
		{
			foreach (AComponent control in _Form.Controls.Concat(new AComponent[] { _Lookup, _Lookup.XWebOption }))
				if (!(control is WebCaption)) control.Text = context.Request[control.Name] ?? "";
		}

		public void Render(HtmlTextWriter writer)
		{
			ZZCaptions captions = new ZZCaptions();
			captions.DbName = DbName;
			captions.LoadCaption();
			WindowsStatus["IsPostBack"] = "Y";
			foreach (string name in XStatus.Events) WindowsStatus[name] = "";
			StringBuilder html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title></head><body><form method=\"post\" action=\"" + UID_CODE + ".aspx\">");
			foreach (KeyValuePair<string, string> field in WindowsStatus) html.Append(AComponent.Hidden(field.Key, field.Value));
			html.Append("<div class=\"toolbar\">");
			foreach (VContexts button in _ToolBar.Buttons.Where(b => AComponent.In(b["VIEW_STATUS_CODES"], VIEW_STATUS_CODE)))
				html.Append("<button type=\"button\" onclick=\"" + Click(button["EVENT_ARGS"], "", button["EVENT_STATUS"]) + "\">" + AComponent.Enc(button["CAPTION"]) + "</button>");
			html.Append("</div>");
			foreach (LogisticException e in Exceptions)
				html.Append("<p class=\"message\">" + AComponent.Enc(captions.Caption(UID_CODE, e.Name) + " " + captions.Caption(UID_CODE, e.Logistic) + " " + e.Refx) + "</p>");
			html.Append("<div class=\"lookup\">" + _Lookup.Html(VIEW_STATUS_CODE) + _Lookup.XWebOption.Html(VIEW_STATUS_CODE) + "</div><table class=\"form\"><tr>");
			StringBuilder hidden = new StringBuilder();
			foreach (AComponent control in _Form.Controls)
			{
				if (control is WebHideBox || control.STATUS_CODE == "HIDDEN")
				{
					hidden.Append(control.Html(VIEW_STATUS_CODE));
					continue;
				}
				if (control.NEW_LINE) html.Append("</tr><tr>");
				html.Append("<td>" + AComponent.Enc(control.Caption) + (control.Compulsory ? " *" : "") + "</td><td>" + control.Html(VIEW_STATUS_CODE) + "</td>");
			}
			html.Append("</tr></table>" + hidden);
			if (_WxfPanel != null && _WxfPanel.IsRender) html.Append(_WxfPanel.Html);
			writer.Write(html.Append("</form></body></html>").ToString());
		}
	}
}
