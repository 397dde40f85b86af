/*
 * Represents one REMKTBM row as settable properties, each tagged with an AttributeMapping that
 * names the table and the column of the same name, so code that reads those attributes can match
 * each value to its column.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// One row of table REMKTBM, the remarks; the key comes from the table's definition.
	/// </summary>
	public class REMKTBMEntity : EntityObject
	{
		/// <summary>
		/// String properties start as "" rather than null, so a new entity has empty text in every
		/// string column until it is filled.
		/// </summary>
		[AttributeMapping(TableName="REMKTBM",ColumnName="REMK_CODE")]
		public string REMK_CODE { get; set; } = "";  //備註代號

		[AttributeMapping(TableName="REMKTBM",ColumnName="REMK_NAME01")]
		public string REMK_NAME01 { get; set; } = "";  //備註名稱

		[AttributeMapping(TableName="REMKTBM",ColumnName="REMK_CONTENT")]
		public string REMK_CONTENT { get; set; } = "";  //備註內容

		/// <summary>
		/// ZADD_DATE and ZCHG_DATE have no initializer, so until they are set they hold
		/// default(DateTime), the smallest value DateTime allows.
		/// </summary>
		[AttributeMapping(TableName="REMKTBM",ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }  //建檔日期

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZADD_USER")]
		public string ZADD_USER { get; set; } = "";  //建檔使用者

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }  //修改日期

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";  //修改使用者

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";

		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";

		/// <summary>
		/// The only integer column; with no initializer it starts at 0.
		/// </summary>
		[AttributeMapping(TableName="REMKTBM",ColumnName="ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
