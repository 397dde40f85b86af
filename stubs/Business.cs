// Stand-in for the in-house business layer (Ixlelin.Framework.Business, .Control and .Library),
// which no registry serves: rights, settings, defaults and queries read from the stand-in's tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;
		public string ZZLOGON_ID = "";
	}

	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		public LogisticException(string name, string logistic, string refx)
			: base(name + " " + logistic + " " + refx)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}
	}

	public class XEventArgs
	{
		public int Top;
		public VContexts Data = new VContexts();
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
	}

	public class ZZDocsPermission : BLogic
	{
		// Whether the user holds that right on that page.
		public bool AccessRight(string uid, string logonId, string right)
		{
			return Trans.Query("SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right).Count > 0;
		}
	}

	public class ZZSetting : BLogic
	{
		public bool getBoolean(string name, string value)
		{
			VContexts row = Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0", name).FirstOrDefault();
			return (row ?? new VContexts { { "SETTING_VALUE", value } }).getBoolean("SETTING_VALUE");
		}
	}

	public class ZZDefault : BLogic
	{
		public string UID_CODE = "";

		// The page's default for that column, else current.
		public string getDefault(string column, string current)
		{
			VContexts row = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column).FirstOrDefault();
			return row == null ? current : row["DEFAULT_VALUE"];
		}
	}

	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT;

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = Trans.Keys(table).Contains(column);
		}
	}

	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE = "";
		public int Restrict;
		public ZZQLite oZZQLite;

		public void Process(string code)
		{
			oZZQLite = new ZZQLite(Trans.Query("SELECT SQL_TEXT FROM ZZSQL WHERE USQL_CODE = @p0", code).First()["SQL_TEXT"], Trans, Restrict);
		}
	}

	/// <summary>
	/// A plain "SELECT TABLE.COLUMN, ... FROM table" with "contains" clauses added to it.
	/// </summary>
	public class ZZQLite
	{
		private readonly string _Select;
		private readonly StreamContext _Trans;
		private readonly int _Restrict;
		private readonly List<string> _Clauses = new List<string>();
		private readonly List<object> _Values = new List<object>();
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";

		internal ZZQLite(string sql, StreamContext trans, int restrict)
		{
			_Select = sql;
			_Trans = trans;
			_Restrict = restrict;
			string list = sql.Substring(6, sql.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) - 6);
			foreach (string item in list.Split(','))
			{
				string[] parts = item.Trim().Split('.');
				AttributeMappings.Add(new AttributeMapping { TableName = parts[0], ColumnName = parts[1] });
			}
		}

		// Kind "" names one column, "ZZLOOKUP_ANY_COLUMN" a ';' list of columns ORed; each means "contains text".
		public void AddXWhereClause(string kind, string columns, string text)
		{
			if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(text)) return;
			List<string> terms = new List<string>();
			foreach (string column in kind == "" ? new[] { columns } : columns.Split(';'))
			{
				if (column == "") continue;
				if (!AttributeMappings.Any(a => a.TableName + "." + a.ColumnName == column)) throw new LogisticException(column, "ColumnNotFd", "");
				terms.Add("instr(" + column + ", @p" + _Values.Count + ") > 0");
			}
			if (terms.Count == 0) return;
			_Clauses.Add("(" + string.Join(" OR ", terms) + ")");
			_Values.Add(text);
		}

		public void Make()
		{
			AttributeMapping first = AttributeMappings[0];
			SQLStatement = _Select + (_Clauses.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Clauses))
				+ " ORDER BY " + first.TableName + "." + first.ColumnName + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
			_Trans.Parameters = _Values;
		}
	}
}

namespace Ixlelin.Framework.Control
{
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME = "";
		public VContexts ACCESS_AUTH = new VContexts();

		// The user's security codes and right on TABLE_NAME.
		public void DataAccessRight()
		{
			ACCESS_AUTH = Trans.Query("SELECT * FROM ZZACCESSAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
		}

		// For each of the user's codes that is set, ZSECURITY_CODEn must equal it.
		public void AccessCondition(Condition condition)
		{
			for (int n = 1; n <= 6; n++)
				if (ACCESS_AUTH["SECURITY_CODE" + n] != "") condition.Equals("ZSECURITY_CODE" + n, ACCESS_AUTH["SECURITY_CODE" + n]);
		}

		public void UpdateCondition(Condition condition) { AccessCondition(condition); }
		public void DeleteCondition(Condition condition) { AccessCondition(condition); }
	}
}

namespace Ixlelin.Framework.Library
{
	// No job of this page generates keys: members only.
	public class ZZHDKeyLib : BLogic
	{
	}
}
