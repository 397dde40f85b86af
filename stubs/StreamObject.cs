// Stand-in for the in-house data layer Dot.StreamObject, which no registry serves:
// entities, criteria and queries over SQLite through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
	public class EntityObject
	{
		public bool Verified;
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		private string _Name;
		public string TableName = "";
		public string ColumnName = "";

		public string Name
		{
			get { return _Name ?? TableName + "_" + ColumnName; }
			set { _Name = value; }
		}

		// The mapped properties of an entity type, in their order.
		internal static List<KeyValuePair<PropertyInfo, AttributeMapping>> Of(Type type)
		{
			return type.GetProperties()
				.Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, (AttributeMapping)GetCustomAttribute(p, typeof(AttributeMapping))))
				.Where(m => m.Value != null).ToList();
		}
	}

	/// <summary>
	/// Terms are ANDed; child groups are ORed with each other and ANDed with the terms.
	/// </summary>
	public class Condition
	{
		private readonly string _Table;
		private readonly List<string> _Columns;
		private readonly List<Tuple<string, string, object>> _Terms = new List<Tuple<string, string, object>>();
		private readonly List<Condition> _Groups = new List<Condition>();

		internal Condition(string table, List<string> columns)
		{
			_Table = table;
			_Columns = columns;
		}

		// A column as COLUMN or TABLE.COLUMN; one the table lacks is refused.
		internal string Column(string column)
		{
			string name = column.StartsWith(_Table + ".") ? column.Substring(_Table.Length + 1) : column;
			if (!_Columns.Contains(name)) throw new LogisticException(column, "ColumnNotFd", _Table);
			return name;
		}

		private void Add(string column, string format, object value)
		{
			if (!string.IsNullOrEmpty(column)) _Terms.Add(Tuple.Create(Column(column), format, value));
		}

		public void Equals(string column, object value) { Add(column, "{0} = {1}", value); }
		public void GreaterThan(string column, object value) { Add(column, "{0} > {1}", value); }
		public void LessThan(string column, object value) { Add(column, "{0} < {1}", value); }
		// The column contains the text.
		public void Expression(string column, string text) { Add(column, "instr({0}, {1}) > 0", text); }

		public Condition NewCondition()
		{
			Condition group = new Condition(_Table, _Columns);
			_Groups.Add(group);
			return group;
		}

		internal string ToSql(List<object> args)
		{
			List<string> parts = new List<string>();
			foreach (Tuple<string, string, object> term in _Terms)
			{
				parts.Add(string.Format(term.Item2, term.Item1, "@p" + args.Count));
				args.Add(term.Item3);
			}
			List<string> groups = _Groups.Select(g => g.ToSql(args)).Where(s => s != "").ToList();
			if (groups.Count > 0) parts.Add("((" + string.Join(") OR (", groups) + "))");
			return string.Join(" AND ", parts);
		}
	}

	public class CriteriaRetrieve
	{
		private readonly Condition _Root;
		private readonly List<string> _Order = new List<string>();
		internal readonly Type EntityType;
		internal readonly string TableName;
		public int Top;

		public CriteriaRetrieve(Type type)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> map = AttributeMapping.Of(type);
			EntityType = type;
			TableName = map[0].Value.TableName;
			_Root = new Condition(TableName, map.Select(m => m.Value.ColumnName).ToList());
		}

		public Condition NewCondition()
		{
			return _Root;
		}

		public void OrderBy(string column, bool ascending)
		{
			_Order.Add(_Root.Column(column) + (ascending ? " ASC" : " DESC"));
		}

		internal string ToSql(List<object> args)
		{
			string where = _Root.ToSql(args);
			return "SELECT * FROM " + TableName + (where == "" ? "" : " WHERE " + where)
				+ (_Order.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _Order)) + (Top > 0 ? " LIMIT " + Top : "");
		}
	}

	/// <summary>
	/// The SQLite file that dbName names. Writeable: one connection and transaction until Commit,
	/// RollBack or Close; otherwise each statement runs on its own and commits at once.
	/// </summary>
	public class StreamContext
	{
		private readonly string _Path;
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		public bool Writeable;
		// The values of the last ZZQLite.Make, read by a QueryRows over this context.
		internal List<object> Parameters = new List<object>();

		public StreamContext(string dbName)
		{
			_Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dbName);
		}

		// The rows of sql with @p0.. bound to args, at most top (0: all), and their column names.
		internal List<object[]> Rows(string sql, IList<object> args, int top, List<string> names)
		{
			SqliteConnection connection = _Connection ?? new SqliteConnection("Data Source=" + _Path);
			try
			{
				if (_Connection == null)
				{
					connection.Open();
					if (Writeable)
					{
						_Connection = connection;
						_Transaction = connection.BeginTransaction();
					}
				}
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = sql;
					command.Transaction = _Transaction;
					for (int i = 0; i < args.Count; i++) command.Parameters.AddWithValue("@p" + i, args[i]);
					List<object[]> rows = new List<object[]>();
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						for (int i = 0; names != null && i < reader.FieldCount; i++) names.Add(reader.GetName(i));
						while ((top == 0 || rows.Count < top) && reader.Read())
						{
							object[] row = new object[reader.FieldCount];
							reader.GetValues(row);
							rows.Add(row);
						}
					}
					return rows;
				}
			}
			finally
			{
				if (connection != _Connection) connection.Dispose();
			}
		}

		internal List<VContexts> Query(string sql, params object[] args)
		{
			List<string> names = new List<string>();
			return Rows(sql, args, 0, names).Select(row =>
			{
				VContexts values = new VContexts();
				for (int i = 0; i < names.Count; i++) values[names[i]] = Convert.ToString(row[i], CultureInfo.InvariantCulture);
				return values;
			}).ToList();
		}

		// The key columns, from the table's own definition.
		internal List<string> Keys(string table)
		{
			return Query("PRAGMA table_info(" + table + ")").Where(c => c.getInteger("pk") > 0)
				.OrderBy(c => c.getInteger("pk")).Select(c => c["name"]).ToList();
		}

		private List<EntityObject> Select(CriteriaRetrieve criteria)
		{
			List<object> args = new List<object>();
			List<string> names = new List<string>();
			string sql = criteria.ToSql(args);
			List<KeyValuePair<PropertyInfo, AttributeMapping>> map = AttributeMapping.Of(criteria.EntityType);
			return Rows(sql, args, 0, names).Select(row =>
			{
				EntityObject entity = (EntityObject)Activator.CreateInstance(criteria.EntityType);
				foreach (KeyValuePair<PropertyInfo, AttributeMapping> m in map)
				{
					object value = row[names.IndexOf(m.Value.ColumnName)];
					if (!(value is DBNull)) m.Key.SetValue(entity, Convert.ChangeType(value, m.Key.PropertyType, CultureInfo.InvariantCulture));
				}
				entity.Verified = true;
				return entity;
			}).ToList();
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return Select(criteria).Cast<T>().ToList();
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			return Select(criteria).FirstOrDefault();
		}

		// Loads the row with the entity's key values; Verified tells whether it was found.
		public void RetrieveEntity(EntityObject entity)
		{
			CriteriaRetrieve criteria = new CriteriaRetrieve(entity.GetType());
			List<KeyValuePair<PropertyInfo, AttributeMapping>> map = AttributeMapping.Of(entity.GetType());
			foreach (string key in Keys(criteria.TableName))
				criteria.NewCondition().Equals(key, map.First(m => m.Value.ColumnName == key).Key.GetValue(entity));
			EntityObject found = RetrieveEntity(criteria);
			entity.Verified = found != null;
			if (found != null) foreach (KeyValuePair<PropertyInfo, AttributeMapping> m in map) m.Key.SetValue(entity, m.Key.GetValue(found));
		}

		// Updates by key when Verified, else inserts.
		public void SaveChanges(EntityObject entity)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> map = AttributeMapping.Of(entity.GetType());
			List<string> columns = map.Select(m => m.Value.ColumnName).ToList();
			string table = map[0].Value.TableName;
			string sql = entity.Verified
				? "UPDATE " + table + " SET " + string.Join(", ", columns.Select((c, i) => c + " = @p" + i)) + Where(table, columns)
				: "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
			Rows(sql, map.Select(m => m.Key.GetValue(entity)).ToList(), 0, null);
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> map = AttributeMapping.Of(entity.GetType());
			List<string> columns = map.Select(m => m.Value.ColumnName).ToList();
			Rows("DELETE FROM " + map[0].Value.TableName + Where(map[0].Value.TableName, columns), map.Select(m => m.Key.GetValue(entity)).ToList(), 0, null);
		}

		private string Where(string table, List<string> columns)
		{
			return " WHERE " + string.Join(" AND ", Keys(table).Select(k => k + " = @p" + columns.IndexOf(k)));
		}

		public void Commit()
		{
			if (_Transaction != null) _Transaction.Commit();
			Close();
		}

		public void RollBack()
		{
			Close();
		}

		// Drops what was not committed.
		public void Close()
		{
			if (_Connection == null) return;
			_Transaction.Dispose();
			_Connection.Dispose();
			_Connection = null;
			_Transaction = null;
		}
	}

	public class QueryRows
	{
		private readonly StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Index;
		public string CommandText = "";
		// Rows read at most (0: all).
		public int Top;

		public QueryRows(StreamContext trans)
		{
			_Trans = trans;
		}

		public void Open()
		{
			_Rows = _Trans.Rows(CommandText, _Trans.Parameters, Top, null);
			_Index = 0;
		}

		public bool EOF
		{
			get { return _Index >= _Rows.Count; }
		}

		public void MoveNext() { _Index++; }

		public object this[int column]
		{
			get { return _Rows[_Index][column]; }
		}

		public void Close() { _Rows.Clear(); }
	}

	/// <summary>
	/// Declared columns and the rows added to them, each row keyed by column Name and by PK_DATA.
	/// </summary>
	public class Wxf
	{
		private Dictionary<string, object> _Row;
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping column) { Columns.Add(column); }
		public void XDeclareFinal() { }
		public void AddNew() { _Row = new Dictionary<string, object>(); }
		public void Update() { Rows.Add(_Row); }

		public object this[string name]
		{
			get { return _Row[name]; }
			set { _Row[name] = value; }
		}

		public string PK_DATA
		{
			get { return (string)_Row["PK_DATA"]; }
			set { _Row["PK_DATA"] = value; }
		}
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string file, string message)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + " " + message);
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine(file + " " + error);
		}
	}
}
