// Stand-in for the in-house framework's sign-in, captions and page definitions (Ixlelin.Framework,
// Ixlelin.Entity.CommonDB), which no registry serves. Sign-in is a plain table of signed-in blocks.
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Entity.CommonDB;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
	public class XLiveManagement
	{
		private static readonly XLiveManagement _Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		// The signed-in block's LOGON_ID and LOGON_LANG; "" for an unknown block.
		public VContexts this[string block]
		{
			get
			{
				ZZLIVEBLKEntity live = new ZZLIVEBLKEntity { LIVE_BLOCK = block };
				new StreamContext(DbName).RetrieveEntity(live);
				return new VContexts { { "LOGON_ID", live.LOGON_ID }, { "LOGON_LANG", live.LOGON_LANG } };
			}
		}
	}

	public class ZZCaptions
	{
		private readonly VContexts _Captions = new VContexts();
		public string DbName = "";

		public void LoadCaption()
		{
			foreach (VContexts row in new StreamContext(DbName).Query("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
				_Captions[row["UID_CODE"] + "." + row["LABEL_ID"]] = row["CAPTION"];
		}

		// The label itself when it has no caption.
		public string Caption(string uid, string label)
		{
			string caption = _Captions[uid + "." + label];
			return caption == "" ? label : caption;
		}
	}

	public class ZZCDF : BLogic
	{
		public string UID_CODE = "";
		public List<VContexts> ZZCDFS = new List<VContexts>();

		// The page's custom field definitions.
		public void Process()
		{
			ZZCDFS = Trans.Query("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	// No job of this page uses option lists: members only.
	public class XOption : BLogic
	{
		public string UID_CODE = "";
	}

	// No job of this page uses field dependencies: members only.
	public class XDepend : BLogic
	{
		public string UID_CODE = "";
		public List<VContexts> Depends = new List<VContexts>();

		public void Process() { }
	}
}

namespace Ixlelin.Entity.CommonDB
{
	// The stand-in's table of signed-in blocks.
	public class ZZLIVEBLKEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZZLIVEBLK", ColumnName = "LIVE_BLOCK")]
		public string LIVE_BLOCK { get; set; } = "";

		[AttributeMapping(TableName = "ZZLIVEBLK", ColumnName = "LOGON_ID")]
		public string LOGON_ID { get; set; } = "";

		[AttributeMapping(TableName = "ZZLIVEBLK", ColumnName = "LOGON_LANG")]
		public string LOGON_LANG { get; set; } = "";
	}
}
