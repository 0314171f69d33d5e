/*
 * Maps rows of four tables onto EntityObject classes, one property per column. Each property is
 * bound to its table and column by an AttributeMapping attribute, not by the property name. String
 * properties start as "", so a new instance never holds a null string. bool, DateTime and int
 * properties start at false, DateTime.MinValue and 0. ZNDESKTMEntity repeats the key column names
 * of the other three classes (UID_CODE, ROLE_CODE, LOGON_ID), and its ZSECURITY_CODE1 and
 * ZSECURITY_RIGHT columns are the ones ZZDataPermission filters on.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	public class ZUPRGHDMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZUPRGHDM", ColumnName = "UID_CODE")]
		public string UID_CODE { get; set; } = "";
	}

	public class ZNROLETMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZNROLETM", ColumnName = "ROLE_CODE")]
		public string ROLE_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNROLETM", ColumnName = "ROLE_NAME01")]
		public string ROLE_NAME01 { get; set; } = "";
	}

	public class ZNUSERTMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZNUSERTM", ColumnName = "LOGON_ID")]
		public string LOGON_ID { get; set; } = "";
		[AttributeMapping(TableName = "ZNUSERTM", ColumnName = "USER_NAME01")]
		public string USER_NAME01 { get; set; } = "";
	}

	public class ZNDESKTMEntity : EntityObject
	{
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "DESK_DT")]
		public string DESK_DT { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "UID_CODE")]
		public string UID_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ROLE_CODE")]
		public string ROLE_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "LOGON_ID")]
		public string LOGON_ID { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ICON_NAME")]
		public string ICON_NAME { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "LABEL_ID")]
		public string LABEL_ID { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "VURL_CODE")]
		public string VURL_CODE { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "AUTO_BIT")]
		public bool AUTO_BIT { get; set; }
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ACTIVE_BIT")]
		public bool ACTIVE_BIT { get; set; }
		/// <summary>
		/// Unlike the string columns, these two dates have no initializer, so an unset one is
		/// DateTime.MinValue rather than an empty value.
		/// </summary>
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZADD_USER")]
		public string ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";
		/// <summary>
		/// Of the six codes, only ZSECURITY_CODE1 is matched by ZZDataPermission.Restrict, against
		/// the user's SECURITY_CODE1.
		/// </summary>
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";
		/// <summary>
		/// ZZDataPermission bounds this column by the user's SECURITY_RIGHT plus one when it builds
		/// update and delete conditions.
		/// </summary>
		[AttributeMapping(TableName = "ZNDESKTM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
