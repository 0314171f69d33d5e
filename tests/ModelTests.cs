/*
 * Drives the model straight through the Fixture database, which holds two rows keyed 0000000001
 * and 0000000002 at the start of each test. Each job's problems are read through Errors as "name
 * logistic" pairs joined by ';', so "" means none. Model() closes the previous context, which
 * rolls back whatever it left open. Writes made through Trans are committed before Sql checks
 * them, since Sql uses its own connection. Trans is also committed or closed before Sql writes, so
 * that its open transaction does not keep the other connection from writing.
 */
using Ixlelin.Framework;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	public class ModelTests : Fixture
	{
		/// <summary>
		/// The code picks the job (FIRST, NEXT, PREV, LAST, LOOKUP, CANCEL, or any other code to
		/// load one row), and DESK_DT on the passed entity is the position it starts from. Passing
		/// args in lets LOOKUP tests fill Data first.
		/// </summary>
		private UID02145AE Retrieve(UID02145AM model, string code, string deskDt = "", XEventArgs args = null)
		{
			args = args ?? new XEventArgs();
			args.UDEF_CODE = code;
			return model.Retrieves(args, new UID02145AE { DESK_DT = deskDt });
		}

		/// <summary>
		/// With the defaults, AddNew is expected to accept the entry. AUTO_BIT is true so the
		/// stored row shows 1 rather than the default 0.
		/// </summary>
		private static UID02145AE NewEntry(string uid = "UID02145A", string role = "ADMIN", string logon = "GUEST")
		{
			return new UID02145AE { UID_CODE = uid, ROLE_CODE = role, LOGON_ID = logon, ICON_NAME = "desk.png", AUTO_BIT = true };
		}

		[Fact]
		public void BrowsesInDeskOrderWithTheNamesFilled()
		{
			UID02145AM model = Model();
			UID02145AE first = Retrieve(model, "FIRST");
			Assert.Equal("0000000001", first.DESK_DT);
			Assert.Equal("Verified", first.DATA_STATUS_CODE);
			Assert.Equal("Administrators", first.ROLE_NAME01);
			Assert.Equal("Administrator", first.USER_NAME01);
			Assert.Equal("0000000002", Retrieve(model, "NEXT", "0000000001").DESK_DT);
			Assert.Equal("0000000001", Retrieve(model, "PREV", "0000000002").DESK_DT);
			Assert.Equal("0000000002", Retrieve(model, "LAST").DESK_DT);
		}

		[Fact]
		public void BrowsesTheOtherWayWhenOrderByAscIsNo()
		{
			// The setting row goes in before Model() opens a transaction. With it, FIRST gives the
			// highest key and NEXT moves down, from 2 to 1.
			Sql("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
			UID02145AM model = Model();
			Assert.Equal("0000000002", Retrieve(model, "FIRST").DESK_DT);
			Assert.Equal("0000000001", Retrieve(model, "NEXT", "0000000002").DESK_DT);
		}

		[Fact]
		public void StopsAtTheEndsAndOnAnEmptyTable()
		{
			UID02145AM model = Model();
			// Past the last row the error is DataEOF, and the entity keeps the position it was
			// given rather than being emptied.
			UID02145AE next = Retrieve(model, "NEXT", "0000000002");
			Assert.Equal("DESK_DT DataEOF", Errors(next));
			Assert.Equal("0000000002", next.DESK_DT);
			Assert.Equal("DESK_DT DataBOF", Errors(Retrieve(model, "PREV", "0000000001")));
			// Commit releases the transaction the reads opened, so the DELETE on the other
			// connection can write.
			Trans.Commit();
			Sql("DELETE FROM ZNDESKTM");
			Assert.Equal("DESK_DT DataBlank", Errors(Retrieve(model, "FIRST")));
			// On an empty table CANCEL still yields no error and a Verified status.
			UID02145AE cancel = Retrieve(model, "CANCEL");
			Assert.Equal("", Errors(cancel));
			Assert.Equal("Verified", cancel.DATA_STATUS_CODE);
		}

		[Fact]
		public void LooksUpOneColumnOrAnyColumn()
		{
			UID02145AM model = Model();
			XEventArgs args = new XEventArgs();
			// A single column is matched by substring: 'ail' finds row 2, whose icon is mail.png.
			args.Data["LOOKUP_COLUMN_NAME"] = "ZNDESKTM.ICON_NAME";
			args.Data["LOOKUP_DATA"] = "ail";
			Assert.Equal("0000000002", Retrieve(model, "LOOKUP", "", args).DESK_DT);
			// A semicolon list, here with an empty first entry, searches every column named.
			// 'GUES' matches row 2's LOGON_ID GUEST.
			args.Data["LOOKUP_COLUMN_NAME"] = ";ZNDESKTM.UID_CODE;ZNDESKTM.DESK_DT;ZNDESKTM.LOGON_ID";
			args.Data["LOOKUP_DATA"] = "GUES";
			Assert.Equal("0000000002", Retrieve(model, "LOOKUP", "", args).DESK_DT);
			args.Data["LOOKUP_DATA"] = "nothing like it";
			UID02145AE none = Retrieve(model, "LOOKUP", "", args);
			// With no match the entity comes back Unproven with an empty DESK_DT.
			Assert.Equal("Unproven", none.DATA_STATUS_CODE);
			Assert.Equal("", none.DESK_DT);
		}

		[Fact]
		public void AnyOtherCodeLoadsTheRowOfItsDeskDt()
		{
			// PICKUP is not one of the named codes, so the row at the given DESK_DT is loaded
			// together with its user name.
			UID02145AE entity = Retrieve(Model(), "PICKUP", "0000000002");
			Assert.Equal("UID01002A", entity.UID_CODE);
			Assert.Equal("Guest", entity.USER_NAME01);
		}

		[Fact]
		public void DefaultFillsOnlyTheColumnsThatHaveOne()
		{
			// ACTIVE_BIT gets its default of true, while AUTO_BIT stays false. A value the caller
			// already set, such as ICON_NAME, is kept.
			UID02145AE entity = Model().Default(new UID02145AE { ICON_NAME = "kept.png" });
			Assert.True(entity.ACTIVE_BIT);
			Assert.False(entity.AUTO_BIT);
			Assert.Equal("kept.png", entity.ICON_NAME);
		}

		[Fact]
		public void AddNewInsertsWithTheNextKeyAuditAndSecurity()
		{
			// The key counter goes from 2 to 3, and the key is written as ten digits, 0000000003.
			// The new row carries the adding user, the security code HQ of the ADMIN logon and an
			// add date. Booleans are stored as 1 or 0.
			UID02145AE entity = Model().AddNew(NewEntry());
			Trans.Commit();
			Assert.Equal("", Errors(entity));
			Assert.Equal("0000000003", entity.DESK_DT);
			Assert.Equal("Verified", entity.DATA_STATUS_CODE);
			Assert.Equal("Guest", entity.USER_NAME01);
			Assert.Equal("HQ", entity.USECURITY_CODE1);
			Assert.Equal("ADMIN|HQ|50|1|desk.png", Sql("SELECT ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT || '|' || AUTO_BIT || '|' || ICON_NAME FROM ZNDESKTM WHERE DESK_DT = '0000000003' AND ZADD_DATE IS NOT NULL"));
			Assert.Equal("3", Sql("SELECT LAST_NO FROM ZZHDKEY"));
		}

		[Fact]
		public void AddNewRefusesMissingAndUnknownCodes()
		{
			UID02145AM model = Model();
			// Each required code gives its own error in the order UID_CODE, ROLE_CODE, LOGON_ID:
			// DataMiss when empty, DataNotFd when no such code exists.
			Assert.Equal("UID_CODE DataMiss;ROLE_CODE DataMiss;LOGON_ID DataMiss", Errors(model.AddNew(NewEntry("", "", ""))));
			Assert.Equal("UID_CODE DataNotFd;ROLE_CODE DataNotFd;LOGON_ID DataNotFd", Errors(model.AddNew(NewEntry("UIDXXX", "NOROLE", "NOBODY"))));
			Trans.Commit();
			Assert.Equal("2", Sql("SELECT COUNT(*) FROM ZNDESKTM"));
		}

		[Fact]
		public void UpdateChangesTheRowWithItsAudit()
		{
			UID02145AM model = Model();
			UID02145AE entity = Retrieve(model, "PICKUP", "0000000002");
			entity.ICON_NAME = "new.png";
			entity.AUTO_BIT = true;
			// The update is expected to set ZCHG_USER and ZCHG_DATE on the row and to copy the
			// change user onto the entity.
			Assert.Equal("", Errors(model.Update(entity)));
			Trans.Commit();
			Assert.Equal("new.png|1|ADMIN", Sql("SELECT ICON_NAME || '|' || AUTO_BIT || '|' || ZCHG_USER FROM ZNDESKTM WHERE DESK_DT = '0000000002' AND ZCHG_DATE IS NOT NULL"));
			Assert.Equal("ADMIN", entity.UZCHG_USER);
		}

		[Fact]
		public void UpdateAndDeleteRefuseAMissingKeyOrRow()
		{
			UID02145AM model = Model();
			UID02145AE noKey = NewEntry();
			// Without a DESK_DT both Update and Delete give DataMiss. An unknown key such as
			// 0000000099 gives DataNotFd.
			Assert.Equal("DESK_DT DataMiss", Errors(model.Update(noKey)));
			UID02145AE missing = NewEntry();
			missing.DESK_DT = "0000000099";
			Assert.Equal("DESK_DT DataNotFd", Errors(model.Update(missing)));
			Assert.Equal("DESK_DT DataMiss", Errors(model.Delete(NewEntry())));
			Assert.Equal("DESK_DT DataNotFd", Errors(model.Delete(new UID02145AE { DESK_DT = "0000000099" })));
		}

		[Fact]
		public void DeleteRemovesTheRow()
		{
			Assert.Equal("", Errors(Model().Delete(new UID02145AE { DESK_DT = "0000000001" })));
			Trans.Commit();
			// group_concat lists the keys left, so one key means row 1 alone was removed.
			Assert.Equal("0000000002", Sql("SELECT group_concat(DESK_DT) FROM ZNDESKTM"));
		}

		[Fact]
		public void SearchListsTheQueryRowsWithTheirKeys()
		{
			UID02145AM model = Model();
			// Each listed row carries PK_DATA equal to what an entity with the same DESK_DT
			// computes, which is how a list row is tied back to its record.
			Wxf all = model.Search(new XEventArgs(), new UID02145AE()).Wxf;
			Assert.Equal(new[] { "DESK_DT", "UID_CODE", "ROLE_CODE", "LOGON_ID", "ICON_NAME", "LABEL_ID", "VURL_CODE" }, all.Columns);
			Assert.Equal(2, all.Rows.Count);
			Assert.Equal(new UID02145AE { DESK_DT = "0000000002" }.PK_DATA, all.Rows[1].getValue("PK_DATA"));
			XEventArgs args = new XEventArgs();
			// T1 names the column and V1 the text, and 'GUE' leaves only row 2.
			args.Data["T1"] = "ZNDESKTM.LOGON_ID";
			args.Data["V1"] = "GUE";
			Wxf some = model.Search(args, new UID02145AE()).Wxf;
			Assert.Equal("0000000002", Assert.Single(some.Rows).getValue("DESK_DT"));
			// Close rolls back and drops the connection so the insert below can write. The
			// recursive query adds keys 3 to 12, ten rows, for twelve in all; Top = 11 then cuts
			// the list to 11.
			Trans.Close();
			Sql("WITH RECURSIVE n(i) AS (SELECT 3 UNION ALL SELECT i + 1 FROM n WHERE i < 12) INSERT INTO ZNDESKTM (DESK_DT) SELECT printf('%010d', i) FROM n");
			Assert.Equal(11, Model().Search(new XEventArgs { Top = 11 }, new UID02145AE()).Wxf.Rows.Count);
		}

		[Fact]
		public void UserDefineReturnsTheEntityUnchanged()
		{
			UID02145AE entity = NewEntry();
			Assert.Same(entity, Model().UserDefine(new XEventArgs(), entity));
			Assert.Equal("", Errors(entity));
		}

		[Fact]
		public void AUserWithoutRightsIsRefusedEveryJob()
		{
			// GUEST lacks every right, so each job fails with the program code and the missing
			// right. The first two fail for access.
			UID02145AM model = Model("GUEST");
			Assert.Equal("UID02145A NotAccessRight", Errors(Retrieve(model, "FIRST")));
			Assert.Equal("UID02145A NotAccessRight", Errors(model.Search(new XEventArgs(), new UID02145AE())));
			Assert.Equal("UID02145A NotAddnewRight", Errors(model.AddNew(NewEntry())));
			Assert.Equal("UID02145A NotUpdateRight", Errors(model.Update(new UID02145AE { DESK_DT = "0000000001" })));
			Assert.Equal("UID02145A NotDeleteRight", Errors(model.Delete(new UID02145AE { DESK_DT = "0000000001" })));
			Trans.Commit();
			// As long as ZZHDKEY holds a single row, the cross join counts ZNDESKTM's rows and
			// MAX(LAST_NO) is the counter. So 2|2 means no row was added and no key was taken.
			Assert.Equal("2|2", Sql("SELECT COUNT(*) || '|' || MAX(LAST_NO) FROM ZNDESKTM, ZZHDKEY"));
		}

		[Fact]
		public void ARowOfAnotherSecurityCodeIsNeitherRetrievedNorUpdatedNorDeleted()
		{
			// Row 2 is moved to another security code while ADMIN works under HQ. LAST then stops
			// at row 1, and PICKUP of row 2 finds nothing.
			Sql("UPDATE ZNDESKTM SET ZSECURITY_CODE1 = 'BRANCH' WHERE DESK_DT = '0000000002'");
			Assert.Equal("0000000001", Retrieve(Model(), "LAST").DESK_DT);
			Assert.Equal("Unproven", Retrieve(Model(), "PICKUP", "0000000002").DATA_STATUS_CODE);
			UID02145AE taken = NewEntry();
			taken.DESK_DT = "0000000002";
			taken.ICON_NAME = "taken.png";
			Assert.Equal("DESK_DT DataNotFd", Errors(Model().Update(taken)));
			Assert.Equal("DESK_DT DataNotFd", Errors(Model().Delete(new UID02145AE { DESK_DT = "0000000002" })));
			Trans.Commit();
			Assert.Equal("2", Sql("SELECT COUNT(*) FROM ZNDESKTM"));
			// The row keeps its icon and has no change user, so neither the update nor the delete
			// reached it.
			Assert.Equal("mail.png|", Sql("SELECT ICON_NAME || '|' || COALESCE(ZCHG_USER, '') FROM ZNDESKTM WHERE DESK_DT = '0000000002'"));
		}
	}
}
