/*
 * Renders the page in the ASP.NET domain for each Post, which sends the form fields as a query
 * string, and reads the answer back from the HTML with regular expressions. Each Post replaces
 * _Page, so Value, Input, ListedDesks and Record always read the latest response. Database checks
 * go through Sql on its own connection, so they see only what a request left committed. The seeded
 * rows are 0000000001 (home.png, ADMIN) and 0000000002 (mail.png, GUEST).
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	public class PageTests : Fixture
	{
		private string _Page = "";

		/// <summary>
		/// One request of live block DEMO (unless given) with the event and the fields given as name, value pairs.
		/// </summary>
		private string Post(params string[] fields)
		{
			string query = "ZZLiveBlock=DEMO";
			// Fields are taken in name, value pairs, so an odd count runs past the end of the
			// array. Only values are URL-encoded. A ZZLiveBlock pair given here follows the
			// default one in the query.
			for (int i = 0; i < fields.Length; i += 2)
			{
				query += "&" + fields[i] + "=" + WebUtility.UrlEncode(fields[i + 1]);
			}
			_Page = Page(query);
			return _Page;
		}

		private string Value(string name)
		{
			// The name attribute must be directly followed by value. A field that is absent or
			// laid out otherwise reads as "", and entities such as &amp; are decoded.
			return WebUtility.HtmlDecode(Regex.Match(_Page, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		private string Input(string name)
		{
			// Yields the whole tag, or "" when absent, so Contains checks only that one field's
			// attributes.
			return Regex.Match(_Page, "<input [^>]*name=\"" + name + "\"[^>]*>").Value;
		}

		private string[] ListedDesks()
		{
			// The list's rows are the tr elements with onclick, and the key is the digits of their
			// first cell.
			return Regex.Matches(_Page, "<tr onclick[^>]*><td>([0-9]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		private string[] Record()
		{
			// The order matters: callers index the result as DESK_DT, UID_CODE, ROLE_CODE,
			// LOGON_ID, ICON_NAME.
			return new[] { "DESK_DT", "UID_CODE", "ROLE_CODE", "LOGON_ID", "ICON_NAME" }.Select(c => Value("Txt_ZNDESKTM_" + c)).ToArray();
		}

		[Fact]
		public void OpensTheScreen()
		{
			// With no event the screen opens with both rows listed and an empty record. It marks
			// required headers with " *" and defaults the quick field to ZZLOOKUP_ANY_COLUMN. Edit
			// is not offered while no record is loaded.
			Post();
			Assert.Contains("<th>Program *</th>", _Page);
			Assert.Contains("<th>Role name</th>", _Page);
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Value("Txt_Quick_Field"));
			Assert.Contains("name=\"Txt_Quick_Data\"", _Page);
			Assert.Contains(">First</button>", _Page);
			Assert.Contains(">New</button>", _Page);
			Assert.DoesNotContain(">Edit</button>", _Page);
			Assert.Equal(new[] { "0000000001", "0000000002" }, ListedDesks());
			Assert.Equal("DEMO", Value("ZZLiveBlock"));
			Assert.Equal("YES", Value("IsPostBack"));
			Assert.Equal("", Value("ZZEventArgs"));
			Assert.Contains("name=\"ZZPanels\"", _Page);
			Assert.Equal("", Value("Txt_ZNDESKTM_DESK_DT"));
		}

		[Fact]
		public void BrowsesAndStaysPastTheEnds()
		{
			Post("ZZEventArgs", "RETRIEVE:FIRST", "ZZEventStatus", "VIEW");
			Assert.Equal(new[] { "0000000001", "UID01001A", "ADMIN", "ADMIN", "home.png" }, Record());
			Assert.Equal("Administrators", Value("Txt_VARIABLE_ROLE_NAME01"));
			Assert.Contains(">Edit</button>", _Page);
			// NEXT and PREV move from the posted DESK_DT. At an end the page shows the error and
			// echoes the posted fields, UID_CODE included.
			Post("ZZEventArgs", "RETRIEVE:NEXT", "ZZEventStatus", "VIEW", "Txt_ZNDESKTM_DESK_DT", "0000000001");
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Post("ZZEventArgs", "RETRIEVE:NEXT", "ZZEventStatus", "VIEW", "Txt_ZNDESKTM_DESK_DT", "0000000002", "Txt_ZNDESKTM_UID_CODE", "UID01002A");
			Assert.Contains("DESK_DT DataEOF", _Page);
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.Equal("UID01002A", Value("Txt_ZNDESKTM_UID_CODE"));
			Post("ZZEventArgs", "RETRIEVE:PREV", "ZZEventStatus", "VIEW", "Txt_ZNDESKTM_DESK_DT", "0000000001");
			Assert.Contains("DESK_DT DataBOF", _Page);
			Post("ZZEventArgs", "RETRIEVE:LAST", "ZZEventStatus", "VIEW");
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
		}

		[Fact]
		public void LooksUpAndFiltersTheList()
		{
			Post("ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW", "Txt_Quick_Field", "ZNDESKTM.ICON_NAME", "Txt_Quick_Data", "mail");
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.Equal(new[] { "0000000002" }, ListedDesks());
			// ZZLOOKUP_ANY_COLUMN searches every column, so 'UEST' finds GUEST, and the list is
			// filtered to the same row.
			Post("ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW", "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Data", "UEST");
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.Equal(new[] { "0000000002" }, ListedDesks());
			// An empty quick field still finds the row whose key is the data given.
			Post("ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW", "Txt_Quick_Field", "", "Txt_Quick_Data", "0000000002");
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
		}

		[Fact]
		public void PicksUpAListRow()
		{
			Post();
			// The last PICKUP link belongs to row 2, the list being in desk order. Its key goes
			// back as ZZEventOpts, and the picked row is then marked ZZPointer.
			string pk = Regex.Matches(_Page, "RETRIEVE:PICKUP','VIEW','([^']*)'").Cast<Match>().Last().Groups[1].Value;
			Post("ZZEventArgs", "RETRIEVE:PICKUP", "ZZEventStatus", "VIEW", "ZZEventOpts", pk);
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.Contains("'" + pk + "')\" class=\"ZZPointer\"", _Page);
		}

		[Fact]
		public void RestoresTheTab()
		{
			Post("ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW", "Txt_Quick_Field", "ZNDESKTM.ICON_NAME", "Txt_Quick_Data", "mail");
			// ZZPanels is posted back from the previous page. ACTIVETAB brings back the quick
			// field, the data and the record from it, and an empty quick field returns as
			// ZZLOOKUP_ANY_COLUMN.
			Post("ZZEventArgs", "RETRIEVE:ACTIVETAB", "ZZEventStatus", "VIEW", "ZZPanels", Value("ZZPanels"));
			Assert.Equal("mail", Value("Txt_Quick_Data"));
			Assert.Equal("ZNDESKTM.ICON_NAME", Value("Txt_Quick_Field"));
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Post("ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW", "Txt_Quick_Field", "", "Txt_Quick_Data", "0000000001");
			Post("ZZEventArgs", "RETRIEVE:ACTIVETAB", "ZZEventStatus", "VIEW", "ZZPanels", Value("ZZPanels"));
			Assert.Equal("0000000001", Value("Txt_Quick_Data"));
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Value("Txt_Quick_Field"));
			Assert.Equal("0000000001", Value("Txt_ZNDESKTM_DESK_DT"));
		}

		[Fact]
		public void AddsANewEntry()
		{
			// DEFAULT under ADDNEW opens an empty form with defaults: ACTIVE_BIT checked and
			// UID_CODE editable, while the looked-up role name stays read-only.
			Post("ZZEventArgs", "DEFAULT", "ZZEventStatus", "ADDNEW");
			Assert.Equal("ADDNEW", Value("ZZVIEW_STATUS_CODE"));
			Assert.Contains("checked", Input("Txt_ZNDESKTM_ACTIVE_BIT"));
			Assert.DoesNotContain("readonly", Input("Txt_ZNDESKTM_UID_CODE"));
			Assert.Contains("readonly", Input("Txt_VARIABLE_ROLE_NAME01"));
			Assert.Contains(">Save</button>", _Page);
			// Only ACTIVE_BIT is posted. An unposted check box reads as anything other than
			// "True", so AUTO_BIT is stored as 0 and ACTIVE_BIT as 1. The key is the next one, 3.
			Post("ZZEventArgs", "ADDNEW", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "ADDNEW", "Txt_ZNDESKTM_UID_CODE", "UID02145A",
				"Txt_ZNDESKTM_ROLE_CODE", "USER", "Txt_ZNDESKTM_LOGON_ID", "GUEST", "Txt_ZNDESKTM_ICON_NAME", "desk.png", "Txt_ZNDESKTM_ACTIVE_BIT", "True");
			Assert.Equal("VIEW", Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("0000000003", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.Equal("UID02145A|USER|GUEST|desk.png|0|1", Sql("SELECT UID_CODE || '|' || ROLE_CODE || '|' || LOGON_ID || '|' || ICON_NAME || '|' || AUTO_BIT || '|' || ACTIVE_BIT FROM ZNDESKTM WHERE DESK_DT = '0000000003'"));
		}

		[Fact]
		public void RefusesAnEntryWithoutAProgram()
		{
			// The refused entry stays in ADDNEW with the typed values kept. 2|2 shows that no row
			// and no key were used.
			Post("ZZEventArgs", "ADDNEW", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "ADDNEW", "Txt_ZNDESKTM_ROLE_CODE", "USER",
				"Txt_ZNDESKTM_LOGON_ID", "GUEST", "Txt_ZNDESKTM_ICON_NAME", "typed.png");
			Assert.Contains("UID_CODE DataMiss", _Page);
			Assert.Equal("ADDNEW", Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("typed.png", Value("Txt_ZNDESKTM_ICON_NAME"));
			Assert.Equal("2|2", Sql("SELECT COUNT(*) || '|' || MAX(LAST_NO) FROM ZNDESKTM, ZZHDKEY"));
		}

		[Fact]
		public void EditsAndSavesAnEntry()
		{
			// EDIT under UPDATE opens row 2 with its codes read-only and the icon editable.
			Post("ZZEventArgs", "RETRIEVE:EDIT", "ZZEventStatus", "UPDATE", "Txt_ZNDESKTM_DESK_DT", "0000000002");
			Assert.Equal("UPDATE", Value("ZZVIEW_STATUS_CODE"));
			Assert.Contains("readonly", Input("Txt_ZNDESKTM_UID_CODE"));
			Assert.DoesNotContain("readonly", Input("Txt_ZNDESKTM_ICON_NAME"));
			string[] record = Record();
			// The record read from the page is posted back with a new icon and AUTO_BIT.
			// ACTIVE_BIT is left out, so it is saved as 0, which gives edited.png|1|0|ADMIN.
			Post("ZZEventArgs", "UPDATE", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "UPDATE", "Txt_ZNDESKTM_DESK_DT", record[0], "Txt_ZNDESKTM_UID_CODE", record[1],
				"Txt_ZNDESKTM_ROLE_CODE", record[2], "Txt_ZNDESKTM_LOGON_ID", record[3], "Txt_ZNDESKTM_ICON_NAME", "edited.png", "Txt_ZNDESKTM_AUTO_BIT", "True");
			Assert.Equal("VIEW", Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("edited.png|1|0|ADMIN", Sql("SELECT ICON_NAME || '|' || AUTO_BIT || '|' || ACTIVE_BIT || '|' || ZCHG_USER FROM ZNDESKTM WHERE DESK_DT = '0000000002'"));
		}

		[Fact]
		public void DeletesAndShowsTheNextEntry()
		{
			// After the delete the page shows the next row, 2, and lists only it.
			Post("ZZEventArgs", "DELETE", "ZZEventStatus", "VIEW", "Txt_ZNDESKTM_DESK_DT", "0000000001");
			Assert.Equal("0000000002", Sql("SELECT group_concat(DESK_DT) FROM ZNDESKTM"));
			Assert.Equal("0000000002", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.Equal(new[] { "0000000002" }, ListedDesks());
		}

		[Fact]
		public void CancelsAndReachesUserDefinedEvents()
		{
			// CANCEL drops the UPDATE state and shows the first row, not the posted 0000000002.
			Post("ZZEventArgs", "RETRIEVE:CANCEL", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "UPDATE", "Txt_ZNDESKTM_DESK_DT", "0000000002");
			Assert.Equal("VIEW", Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("0000000001", Value("Txt_ZNDESKTM_DESK_DT"));
			// An event the page does not know echoes its status and posted fields and shows no
			// exception block.
			Post("ZZEventArgs", "XYZ:ABC", "ZZEventStatus", "OWN", "Txt_ZNDESKTM_ICON_NAME", "mine.png");
			Assert.Equal("OWN", Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("mine.png", Value("Txt_ZNDESKTM_ICON_NAME"));
			Assert.DoesNotContain("class=\"ZZException\"", _Page);
		}

		[Fact]
		public void AUserWithoutRightsSeesNoRecordNorSecurityBlock()
		{
			// The GUEST live block gets the access error and no record, and the security and audit
			// columns are hidden. The default block, as seen by the second Post, does show them.
			Post("ZZLiveBlock", "GUEST", "ZZEventArgs", "RETRIEVE:FIRST", "ZZEventStatus", "VIEW");
			Assert.Contains("UID02145A NotAccessRight", _Page);
			Assert.Equal("", Value("Txt_ZNDESKTM_DESK_DT"));
			Assert.DoesNotContain("Security code 1", _Page);
			Post();
			Assert.Contains("<th>Security code 1</th>", _Page);
			Assert.Contains("<th>Added by</th>", _Page);
		}

		[Fact]
		public void AFailureRollsBackAndStillShowsThePage()
		{
			// The trigger aborts every insert. The page is still expected to render in ADDNEW, and
			// 2|2 shows that the key increment was undone along with the row.
			Sql("CREATE TRIGGER REFUSE BEFORE INSERT ON ZNDESKTM BEGIN SELECT RAISE(ABORT, 'refused'); END");
			Post("ZZEventArgs", "ADDNEW", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "ADDNEW", "Txt_ZNDESKTM_UID_CODE", "UID02145A",
				"Txt_ZNDESKTM_ROLE_CODE", "USER", "Txt_ZNDESKTM_LOGON_ID", "GUEST");
			Assert.Equal("ADDNEW", Value("ZZVIEW_STATUS_CODE"));
			Assert.Equal("2|2", Sql("SELECT COUNT(*) || '|' || MAX(LAST_NO) FROM ZNDESKTM, ZZHDKEY"));
			// The next request works normally, so a failure leaves nothing behind that blocks it.
			Post("ZZEventArgs", "RETRIEVE:FIRST", "ZZEventStatus", "VIEW");
			Assert.Equal("0000000001", Value("Txt_ZNDESKTM_DESK_DT"));
		}

		[Fact]
		public void ShowsCustomFieldsByTypeAtTheirOrdinal()
		{
			// The type letters D, L, N and an empty type are expected to render as date, checkbox,
			// number and text inputs. N1's caption key is replaced by its ZZCAPTION text, and N1,
			// the only row with 'NO', is the one whose header carries " *".
			Sql("INSERT INTO ZZCDF VALUES ('UID02145A', 'D1', 'D', 'Due', '', 10, 0, 'ADDNEW', 'YES', 1), " +
				"('UID02145A', 'L1', 'L', 'Flag', '', 0, 0, 'ADDNEW', 'YES', 102500), ('UID02145A', 'N1', 'N', 'Amount', 'lbl_AMOUNT', 10, 2, 'ADDNEW', 'NO', 200000), " +
				"('UID02145A', 'T1', '', 'Note', '', 30, 0, 'ADDNEW', 'YES', 300000); INSERT INTO ZZCAPTION VALUES ('UID02145A', 'lbl_AMOUNT', 'Amount due')");
			Post();
			Assert.Contains("<th>Due</th><td><input type=\"date\" name=\"Txt_CDF_D1\"", _Page);
			Assert.Contains("<th>Flag</th><td><input type=\"checkbox\" name=\"Txt_CDF_L1\"", _Page);
			Assert.Contains("<th>Amount due *</th><td><input type=\"number\" name=\"Txt_CDF_N1\"", _Page);
			Assert.Contains("<th>Note</th><td><input type=\"text\" name=\"Txt_CDF_T1\"", _Page);
			// The page is expected to place the fields in the order D1, UID_CODE, L1, ROLE_CODE,
			// N1, T1. A name not found gives -1, which breaks the ascending order unless it comes
			// first.
			int[] at = new[] { "Txt_CDF_D1", "Txt_ZNDESKTM_UID_CODE", "Txt_CDF_L1", "Txt_ZNDESKTM_ROLE_CODE", "Txt_CDF_N1", "Txt_CDF_T1" }.Select(n => _Page.IndexOf("name=\"" + n + "\"")).ToArray();
			Assert.Equal(at.OrderBy(i => i), at);
		}
	}
}
