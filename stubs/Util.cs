// Stand-in for the in-house utilities (Ixlelin.Framework.Util), which no registry serves.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// A name/value bag; a missing name reads "".
	/// </summary>
	public class VContexts : Dictionary<string, string>
	{
		public new string this[string name]
		{
			get { string value; return TryGetValue(name, out value) ? value : ""; }
			set { base[name] = value ?? ""; }
		}

		public string getValue(string name) { return this[name]; }

		public int getInteger(string name)
		{
			int value;
			int.TryParse(this[name], out value);
			return value;
		}

		public bool getBoolean(string name)
		{
			return new[] { "YES", "Y", "TRUE", "1" }.Contains(this[name].ToUpperInvariant());
		}
	}

	public class XConvert : BLogic
	{
		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public string ToString(object value)
		{
			return value == null ? "" : value.ToString();
		}
	}

	public static class Util
	{
		public static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string XRequest(string name)
		{
			return HttpContext.Current == null ? "" : HttpContext.Current.Request[name] ?? "";
		}

		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"] ?? "";
		}
	}

	/// <summary>
	/// Cuts text at Separator, decodes each piece from Base64 when DecodeBase64 is set, then cuts
	/// name from value at Separatorb.
	/// </summary>
	public class Spliter
	{
		private readonly string _Text;
		private readonly VContexts _Values = new VContexts();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64;

		public Spliter(string text)
		{
			_Text = text ?? "";
		}

		public void Split()
		{
			foreach (string piece in _Text.Split(Separator))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
				int at = pair.IndexOf(Separatorb);
				if (at >= 0) _Values[pair.Substring(0, at)] = pair.Substring(at + 1);
			}
		}

		public string this[string name]
		{
			get { return _Values[name]; }
		}
	}
}
