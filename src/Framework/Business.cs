/*
 * Small database lookups share the BLogic base, which carries the transaction and the signed-in
 * user. Each subclass sends a parameterized query through ZZGeneral.Rows or Row on Trans, so Trans
 * must be set before any method is called. When no row matches, the default and setting lookups
 * fall back to the value the caller passes in. ZZHDKeyLib is the one class here that writes: it
 * increments a counter.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		/// <summary>
		/// Every subclass query runs on this context; ZZGeneral.Rows dereferences it at once, so a
		/// null Trans fails on the first call.
		/// </summary>
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
	}

	/// <summary>
	/// ZZDEFAULT's DEFAULT_VALUE for (UID_CODE, column), else the value given.
	/// </summary>
	public class ZZDefault : BLogic
	{
		public string UID_CODE { get; set; } = "";

		private List<VContexts> Default(string column)
		{
			return ZZGeneral.Rows(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
		}

		public string getDefault(string column, string value)
		{
			List<VContexts> rows = Default(column);
			// Only the first row is used; the query has no ORDER BY, so if several rows match, the
			// database's order decides which one wins.
			return rows.Count > 0 ? rows[0].getValue("DEFAULT_VALUE") : value;
		}

		public bool getDefault(string column, bool value)
		{
			List<VContexts> rows = Default(column);
			return rows.Count > 0 ? new XConvert().ToBoolean(rows[0].getValue("DEFAULT_VALUE")) : value;
		}
	}

	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string uid, string logonId, string right)
		{
			return ZZGeneral.Rows(Trans, "SELECT RIGHT_CODE FROM ZZDOCSAUTH WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right).Count > 0;
		}
	}

	/// <summary>
	/// The user's ZZDATAAUTH row for TABLE_NAME: SECURITY_CODE1..6 and SECURITY_RIGHT.
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME { get; set; } = "";
		public VContexts ACCESS_AUTH { get; set; } = new VContexts();

		private VContexts Auth()
		{
			return ZZGeneral.Row(Trans, "SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
		}

		public void DataAccessRight()
		{
			// Restrict reads ZZDATAAUTH again through Auth() instead of using ACCESS_AUTH, so
			// calling this method first does not change the conditions built.
			ACCESS_AUTH = Auth();
		}

		public void AccessCondition(Condition objCondition)
		{
			Restrict(objCondition, false);
		}

		public void UpdateCondition(Condition objCondition)
		{
			Restrict(objCondition, true);
		}

		public void DeleteCondition(Condition objCondition)
		{
			Restrict(objCondition, true);
		}

		private void Restrict(Condition objCondition, bool byRight)
		{
			// With no ZZDATAAUTH row, Row returns an empty VContexts, SECURITY_CODE1 reads "" and
			// the condition is left untouched.
			VContexts auth = Auth();
			if (auth.getValue("SECURITY_CODE1") != "")
			{
				objCondition.Equals("ZSECURITY_CODE1", auth.getValue("SECURITY_CODE1"));
				if (byRight)
				{
					// The bound is one above the user's right: SECURITY_RIGHT 3 gives 4, and a
					// missing or non-numeric SECURITY_RIGHT reads 0 and gives 1.
					objCondition.LessThan("ZSECURITY_RIGHT", auth.getInteger("SECURITY_RIGHT") + 1);
				}
			}
		}
	}

	/// <summary>
	/// ZZSETTING's value for the code, the user's row before the shared one (LOGON_ID ''); true when
	/// it is "YES".
	/// </summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string code, string value)
		{
			// Any non-empty LOGON_ID sorts after '' in descending order, so for user "u1" with
			// rows "u1" and "" the "u1" row comes first. When ZZLOGON_ID is "" only the shared row
			// matches.
			List<VContexts> rows = ZZGeneral.Rows(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC", code, ZZLOGON_ID);
			// The caller's fallback is compared too; the match is exact and case-sensitive, so
			// "yes" or "Y" gives false.
			return (rows.Count > 0 ? rows[0].getValue("SETTING_VALUE") : value) == "YES";
		}
	}

	/// <summary>
	/// The next number for PREFIX_CODE from ZZHDKEY, in Trans; DT_NO is it as 10 digits.
	/// </summary>
	public class ZZHDKeyLib : BLogic
	{
		public string PREFIX_CODE { get; set; } = "";
		public string DT_NO { get; set; } = "";

		public void Process()
		{
			// The increment and the read share Trans, so both see the same counter row. If
			// PREFIX_CODE has no row, the read yields 0 and DT_NO becomes "0000000000"; 42 becomes
			// "0000000042".
			ZZGeneral.Rows(Trans, "UPDATE ZZHDKEY SET LAST_NO = LAST_NO + 1 WHERE PREFIX_CODE = @p0", PREFIX_CODE);
			DT_NO = ZZGeneral.Row(Trans, "SELECT LAST_NO FROM ZZHDKEY WHERE PREFIX_CODE = @p0", PREFIX_CODE).getInteger("LAST_NO").ToString("D10");
		}
	}
}
