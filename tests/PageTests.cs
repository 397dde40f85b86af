/*
 * Drives UID02137AUI end to end and checks the HTML it writes. Remarks.Get or Remarks.Open builds
 * a query string from name, value pairs, runs ProcessRequest on a built HttpContext and returns
 * the written HTML. The tests match that HTML against exact fragments built by Shown, Box and
 * Status. ZZEventArgs carries the event, such as "RETRIEVE;NEXT", ZZEventStatus the mode asked for
 * next, and ZZVIEW_STATUS_CODE the mode the posted form was in. Each Get starts a new session, so
 * state reaches a later request only where a test passes one session to Remarks.Open twice.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	// UID02137AUI driven as its host drives it, read through the HTML it writes.
	public class PageTests
	{
		/// <summary>
		/// Posted control names are Txt_ followed by table and column joined with an underscore,
		/// and the page writes the same names back.
		/// </summary>
		const string CODE = "Txt_REMKTBM_REMK_CODE";
		const string NAME = "Txt_REMKTBM_REMK_NAME01";
		const string CONTENT = "Txt_REMKTBM_REMK_CONTENT";
		const string EVENT = "ZZEventArgs";
		const string STATUS = "ZZEventStatus";
		const string VIEW = "ZZVIEW_STATUS_CODE";

		public PageTests()
		{
			Remarks.NewDb(Remarks.All);
		}

		// A control shown read-only and still posted.
		static string Shown(string name, string value)
		{
			// Values are inserted as they are, so the fragment only matches values the page writes
			// without HTML escaping, like the plain codes and names used here.
			return "<span>" + value + "</span><input type=\"hidden\" name=\"" + name + "\" value=\"" + value + "\">";
		}

		static string Box(string name, int size, string value)
		{
			// Size is part of the match and differs per control: 12 for the code, 30 for the name,
			// 20 for the quick lookup box.
			return "<input type=\"text\" name=\"" + name + "\" size=\"" + size + "\" value=\"" + value + "\">";
		}

		static string Status(string value)
		{
			// Only the attributes are matched, so the assertion holds whatever element carries
			// them.
			return "name=\"" + VIEW + "\" value=\"" + value + "\"";
		}

		static object Stored(string code)
		{
			// Null when the code has no row, so Assert.Null proves nothing was stored.
			return Remarks.Exec("SELECT REMK_NAME01 FROM REMKTBM WHERE REMK_CODE = @p0", code);
		}

		[Fact]
		public void OpeningThePageShowsTheFirstRecordTheLookupTheListAndTheToolbar()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			// A request with no fields opens the page: the first record, A1, is shown, both rows
			// are listed and the toolbar has a Next button; the code link lnk_REMKTBM_REMK_CODE
			// then opens A2 directly.
			string html = Remarks.Get();
			Assert.Contains(Shown(CODE, "A1"), html);
			Assert.Contains(Box("Txt_Quick_Lookup", 20, ""), html);
			Assert.Contains("<td>A2</td><td>two</td>", html);
			Assert.Contains(">Next</button>", html);
			Assert.Contains(Shown(CODE, "A2"), Remarks.Get("lnk_REMKTBM_REMK_CODE", "A2"));
		}

		[Fact]
		public void BrowsingMovesThroughTheRecordsAndKeepsTheRecordAtTheEnds()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			// Each move posts the shown code as its starting point; LAST needs none.
			Assert.Contains(Shown(CODE, "A2"), Remarks.Get(EVENT, "RETRIEVE;LAST"));
			Assert.Contains(Shown(CODE, "A1"), Remarks.Get(EVENT, "RETRIEVE;PREV", CODE, "A2"));
			Assert.Contains(Shown(CODE, "A2"), Remarks.Get(EVENT, "RETRIEVE;NEXT", CODE, "A1"));
			Assert.Contains(Shown(CODE, "A1"), Remarks.Get(EVENT, "RETRIEVE;FIRST", CODE, "A2"));
			// At the end the page shows a message and keeps A2 on show, its name still read-only
			// in the row right after the code; the caption "Remark name *" includes the asterisk
			// the page writes.
			string end = Remarks.Get(EVENT, "RETRIEVE;NEXT", CODE, "A2", NAME, "two");
			Assert.Contains("this is the last record.", end);
			Assert.Contains(Shown(CODE, "A2") + "</td></tr><tr><td>Remark name *</td><td>" + Shown(NAME, "two"), end);
			// PREV from A1 reports the first record and keeps A1 on show.
			string start = Remarks.Get(EVENT, "RETRIEVE;PREV", CODE, "A1", NAME, "one");
			Assert.Contains("this is the first record.", start);
			Assert.Contains(Shown(CODE, "A1"), start);
		}

		[Fact]
		public void AddingStoresThePostedRecordOrKeepsTheFormEditable()
		{
			Remarks.Exec("INSERT INTO ZZDEFAULT VALUES ('UID02137A', 'REMK_CONTENT', 'none')");
			// DEFAULT with status ADDNEW opens an empty, editable code box and fills the content
			// with the ZZDEFAULT value.
			string form = Remarks.Get(EVENT, "DEFAULT", STATUS, "ADDNEW");
			Assert.Contains(Status("ADDNEW"), form);
			Assert.Contains(Box(CODE, 12, ""), form);
			Assert.Contains("<textarea name=\"" + CONTENT + "\" rows=\"10\" cols=\"60\">none</textarea>", form);
			Assert.Contains(">Save</button>", form);
			// Saving posts the new record from ADDNEW mode and asks for VIEW; A5 is then shown
			// read-only and stored.
			string added = Remarks.Get(EVENT, "ADDNEW", STATUS, "VIEW", VIEW, "ADDNEW", CODE, "A5", NAME, "five", CONTENT, "body");
			Assert.Contains(Shown(CODE, "A5"), added);
			Assert.Contains(Status("VIEW"), added);
			Assert.Equal("five", Stored("A5"));
			// Without a name the save fails: the message appears, the typed code stays in an
			// editable box, the form stays in ADDNEW and nothing is stored.
			string missing = Remarks.Get(EVENT, "ADDNEW", STATUS, "VIEW", VIEW, "ADDNEW", CODE, "A6");
			Assert.Contains("Remark name is missing.", missing);
			Assert.Contains(Box(CODE, 12, "A6"), missing);
			Assert.Contains(Status("ADDNEW"), missing);
			Assert.Null(Stored("A6"));
		}

		[Fact]
		public void EditingOpensNameAndContentAndStoresThemWithTheChangeUser()
		{
			Remarks.Add("A1", "one");
			// RETRIEVE with status UPDATE reloads A1 with name and content editable while the code
			// stays read-only.
			string form = Remarks.Get(EVENT, "RETRIEVE", STATUS, "UPDATE", CODE, "A1");
			Assert.Contains(Shown(CODE, "A1"), form);
			Assert.Contains(Box(NAME, 30, "one"), form);
			Assert.Contains("<textarea name=\"" + CONTENT + "\"", form);
			string saved = Remarks.Get(EVENT, "UPDATE", STATUS, "VIEW", VIEW, "UPDATE", CODE, "A1", NAME, "new", CONTENT, "body");
			Assert.Contains(Shown(NAME, "new"), saved);
			// The change date must match a yyyy/MM/dd HH:mm:ss timestamp, followed by the change
			// user U1.
			Assert.Matches("Changed on</td><td><span>\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d:\\d\\d</span></td><td>Changed by</td><td><span>U1</span>", saved);
			Assert.Equal("new", Stored("A1"));
		}

		[Fact]
		public void DeletingRemovesTheRecordAndShowsTheNextOne()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			// Deleting A1 in view shows the following record, A2, and drops A1 from the list as
			// well as the table.
			string html = Remarks.Get(EVENT, "DELETE", STATUS, "VIEW", CODE, "A1", NAME, "one");
			Assert.Contains(Shown(CODE, "A2"), html);
			Assert.DoesNotContain("<td>A1</td>", html);
			Assert.Null(Stored("A1"));
		}

		[Fact]
		public void LookingUpShowsTheFirstMatchAndOnlyMatchingRows()
		{
			Remarks.Add("A1", "apple", "red");
			Remarks.Add("B2", "pear", "green apple");
			Remarks.Add("C3", "plum", "blue");
			// Txt_Quick_Field picks the column searched; "pear" in the name column shows B2 and
			// filters the list to matching rows.
			string byName = Remarks.Get(EVENT, "RETRIEVE;LOOKUP", "Txt_Quick_Lookup", "pear", "Txt_Quick_Field", "REMKTBM.REMK_NAME01");
			Assert.Contains(Shown(CODE, "B2"), byName);
			Assert.Contains("<td>B2</td>", byName);
			Assert.DoesNotContain("<td>A1</td>", byName);
			// ZZLOOKUP_ANY_COLUMN searches every column: "apple" is in A1's name and B2's content,
			// so A1, the first match, is shown, both are listed, and C3 is not.
			string any = Remarks.Get(EVENT, "RETRIEVE;LOOKUP", "Txt_Quick_Lookup", "apple", "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN");
			Assert.Contains(Shown(CODE, "A1"), any);
			Assert.Contains("<td>B2</td>", any);
			Assert.DoesNotContain("<td>C3</td>", any);
		}

		[Fact]
		public void PickingARowOfTheListShowsThatRecord()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("B2", "two");
			// Each list row carries, inside its onclick, the key it would post as ZZEventOpts,
			// with the quotes written as &#39;; the group captures that key from the row whose
			// first cell is B2.
			string key = Regex.Match(Remarks.Get(), "PICKUP&#39;;f.ZZEventOpts.value=&#39;([^&]*)&#39;[^>]*><td>B2<").Groups[1].Value;
			// Posting that key with PICKUP shows B2 even though the posted current code is A1.
			Assert.Contains(Shown(CODE, "B2"), Remarks.Get(EVENT, "RETRIEVE;PICKUP", "ZZEventOpts", key, CODE, "A1"));
		}

		[Fact]
		public void ReopeningTheTabRestoresTheLastLookupAndRecord()
		{
			Remarks.Add("A1", "apple");
			Remarks.Add("B2", "pear");
			// One session is shared by both requests; the second posts neither lookup text nor
			// code, so the restored lookup, record and filtered list can only come from what the
			// first request left in that session.
			var session = Remarks.Session();
			Remarks.Open(session, "B1", EVENT, "RETRIEVE;LOOKUP", "Txt_Quick_Lookup", "pear", "Txt_Quick_Field", "REMKTBM.REMK_NAME01");
			string html = Remarks.Open(session, "B1", EVENT, "RETRIEVE;ACTIVETAB");
			Assert.Contains(Shown(CODE, "B2"), html);
			Assert.Contains(Box("Txt_Quick_Lookup", 20, "pear"), html);
			Assert.DoesNotContain("<td>A1</td>", html);
		}

		[Fact]
		public void CancelShowsTheFirstRecordAgainInView()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			// CANCEL from an edit of A2 drops the posted name, shows the first record with its
			// stored name "one" and returns to VIEW.
			string html = Remarks.Get(EVENT, "RETRIEVE;CANCEL", STATUS, "VIEW", VIEW, "UPDATE", CODE, "A2", NAME, "changed");
			Assert.Contains(Shown(NAME, "one"), html);
			Assert.Contains(Status("VIEW"), html);
		}

		[Fact]
		public void TheListShowsFifteenRowsAPageAndMarksTheShownRecord()
		{
			// Zero-padded codes R01 to R20 sort as text in numeric order, so page one holds R01 to
			// R15.
			for (int i = 1; i <= 20; i++) Remarks.Add("R" + i.ToString("00"), "row");
			string first = Remarks.Get(CODE, "R02", EVENT, "RETRIEVE");
			// Posting R02 as the current code marks its row with class pointer.
			Assert.Matches("<tr class=\"pointer\"[^>]*><td>R02</td>", first);
			Assert.Contains("<td>R15</td>", first);
			Assert.DoesNotContain("<td>R16</td>", first);
			// One PICKUP link per listed row, so exactly 15 on a page.
			Assert.Equal(15, Regex.Matches(first, "RETRIEVE;PICKUP").Count);
			// Wxf_PAGE=2 shows the last five rows, R16 to R20, and the pager reads 2 / 2.
			string second = Remarks.Get("Wxf_PAGE", "2");
			Assert.Contains("<td>R20</td>", second);
			Assert.DoesNotContain("<td>R15</td>", second);
			Assert.Contains("2 / 2", second);
		}

		[Fact]
		public void SecurityAndAuditCaptionsNeedTheSecurityCodeRight()
		{
			Remarks.Add("A1", "one");
			// With every right the security caption shows; after NewDb("ACCESS") the record still
			// shows but the security and audit captions, such as Added by, do not.
			Assert.Contains("Security code 1", Remarks.Get());
			Remarks.NewDb("ACCESS");
			Remarks.Add("A1", "one");
			string html = Remarks.Get();
			Assert.Contains(Shown(CODE, "A1"), html);
			Assert.DoesNotContain("Security code 1", html);
			Assert.DoesNotContain("Added by", html);
		}

		[Fact]
		public void CustomFieldsAppearAsTheControlsOfTheirTypes()
		{
			// One custom field for each type code L, N, D and C on this page, all in VIEW status
			// and ordered by ORDINAL.
			Remarks.Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, STATUS_CODE, ORDINAL) VALUES ('UID02137A', 'C1', 'L', 'Done', 'VIEW', 1), "
				+ "('UID02137A', 'C2', 'N', 'Amount', 'VIEW', 2), ('UID02137A', 'C3', 'D', 'Due', 'VIEW', 3), ('UID02137A', 'C4', 'C', 'Note', 'VIEW', 4)");
			string html = Remarks.Get();
			// L is expected as a checkbox, N as a number input with step any, D as a date input
			// and C as a text box; the caption Done gets the asterisk too.
			Assert.Contains("<td>Done *</td><td><input type=\"checkbox\" name=\"Txt_CDF_C1\"", html);
			Assert.Contains("<input type=\"number\" step=\"any\" name=\"Txt_CDF_C2\"", html);
			Assert.Contains("<input type=\"date\" name=\"Txt_CDF_C3\"", html);
			Assert.Contains("<input type=\"text\" name=\"Txt_CDF_C4\"", html);
		}

		[Fact]
		public void AUserActionReachesUserDefineAndKeepsTheRecord()
		{
			Remarks.Add("A2", "two");
			// A PRINT;ALL event is expected to leave the posted name "edited" on show rather than
			// reloading "two", and to write no message element.
			string html = Remarks.Get(EVENT, "PRINT;ALL", STATUS, "VIEW", CODE, "A2", NAME, "edited");
			Assert.Contains(Shown(NAME, "edited"), html);
			Assert.DoesNotContain("class=\"message\"", html);
		}

		[Fact]
		public void AUserWithoutAccessSeesNotAccessRightAndNoRecord()
		{
			Remarks.Add("A1", "one");
			// Block NOBODY has no ZZLIVEBLK row, and the page answers with its refusal message and
			// no record data.
			string unknown = Remarks.Open(Remarks.Session(), "NOBODY");
			Assert.Contains("Remarks: you may not open this page.", unknown);
			Assert.DoesNotContain("A1", unknown);
			// UPDATE without ACCESS gives the same refusal with an empty code control, and A1
			// appears nowhere on the page.
			Remarks.NewDb("UPDATE");
			Remarks.Add("A1", "one");
			string html = Remarks.Get();
			Assert.Contains("Remarks: you may not open this page.", html);
			Assert.Contains(Shown(CODE, ""), html);
			Assert.DoesNotContain("A1", html);
		}
	}
}
