using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Dot.StreamObject;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
	// Each test's own database from the SQL files, and the page driven as its host drives it.
	public static class Remarks
	{
		public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
		// The database that the page's own web.config names.
		public static readonly string DbPath = Path.Combine(Dir, "App_Data", "UID02137A.db");
		public static readonly string[] All = { "ACCESS", "ADDNEW", "UPDATE", "DELETE", "SECURITY_CODE" };

		// A hosted application rooted here, so that the page reads the web.config beside it.
		static Remarks()
		{
			AppDomain.CurrentDomain.SetData(".appPath", Dir);
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
		}

		// Signed-in block B1 of user U1, who holds these rights on UID02137A.
		public static void NewDb(params string[] rights)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(DbPath));
			File.Delete(DbPath);
			Exec(File.ReadAllText(Path.Combine(Dir, "ZZFRAMEWORK.sql")) + File.ReadAllText(Path.Combine(Dir, "UID02137A.sql")));
			Exec("INSERT INTO ZZLIVEBLK VALUES ('B1', 'U1', 'EN')");
			foreach (string right in rights) Exec("INSERT INTO ZZDOCSRIGHT VALUES ('UID02137A', 'U1', @p0)", right);
		}

		public static object Exec(string sql, params object[] args)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + DbPath))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = sql;
				for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("@p" + i, args[i]);
				return command.ExecuteScalar();
			}
		}

		public static void Add(string code, string name, string content = "", string security1 = "")
		{
			Exec("INSERT INTO REMKTBM (REMK_CODE, REMK_NAME01, REMK_CONTENT, ZSECURITY_CODE1) VALUES (@p0, @p1, @p2, @p3)", code, name, content, security1);
		}

		// The model as the page sets it up, on a writeable transaction.
		public static UID02137AM Model(string user = "U1")
		{
			UID02137AM model = new UID02137AM();
			model.Trans = new StreamContext(DbPath);
			model.Trans.Writeable = true;
			model.ZZLOGON_ID = user;
			model.ZZLiveBlock = "B1";
			model.Initialize();
			return model;
		}

		public static HttpSessionStateContainer Session()
		{
			return new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseUri, SessionStateMode.InProc, false);
		}

		// One request of block B1 with these name, value pairs; the HTML the page writes.
		public static string Get(params string[] fields)
		{
			return Open(Session(), "B1", fields);
		}

		public static string Open(HttpSessionStateContainer session, string block, params string[] fields)
		{
			string query = "ZZLiveBlock=" + block;
			for (int i = 0; i < fields.Length; i += 2) query += "&" + fields[i] + "=" + HttpUtility.UrlEncode(fields[i + 1]);
			StringWriter writer = new StringWriter();
			HttpContext context = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02137A.aspx", query), new HttpResponse(writer));
			SessionStateUtility.AddHttpSessionStateToContext(context, session);
			HttpContext.Current = context;
			new UID02137AUI().ProcessRequest(context);
			return writer.ToString();
		}
	}
}
