/*
 * Checks UID02137AM, the model behind the page, without any HTTP request. Each fact gets a fresh
 * database and seeds rows through Remarks.Add or raw SQL. It then builds a model signed in as U1
 * in block B1 through Remarks.Model and calls Verify, Default, Retrieves, AddNew, Update, Delete,
 * Search or UserDefine. Results are read from the returned entity's Exceptions and
 * DATA_STATUS_CODE, or from the table itself through Stored. Writes sit in the model's
 * transaction, so a test must call Trans.Commit before Stored can see them, and the tests expect
 * Trans.Close without a commit to leave the table unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	// UID02137AM as the page sets it up, on each test's own database.
	public class ModelTests
	{
		/// <summary>
		/// xUnit creates a new instance for every fact, so this runs before each one and rebuilds
		/// the database file with all five rights; a fact that needs fewer rights calls NewDb again
		/// itself.
		/// </summary>
		public ModelTests()
		{
			Remarks.NewDb(Remarks.All);
		}

		/// <summary>
		/// Name and content default to empty, so Entity(code) alone serves key-only calls such as
		/// Delete and the missing-name checks.
		/// </summary>
		static UID02137AE Entity(string code, string name = "", string content = "")
		{
			return new UID02137AE { REMK_CODE = code, REMK_NAME01 = name, REMK_CONTENT = content };
		}

		/// <summary>
		/// The code is the browse command carried in UDEF_CODE, and current becomes the REMK_CODE
		/// of the entity passed in, the record the move starts from; only LOOKUP also sends search
		/// text and a column list through args.Data. Retrieve(model, "NEXT", "A2") thus asks for
		/// the record after A2.
		/// </summary>
		static UID02137AE Retrieve(UID02137AM model, string code, string current = "", string lookup = "", string columns = "")
		{
			XEventArgs args = new XEventArgs { UDEF_CODE = code };
			if (code == "LOOKUP")
			{
				args.Data["LOOKUP_DATA"] = lookup;
				args.Data["LOOKUP_COLUMN_NAME"] = columns;
			}
			return model.Retrieves(args, Entity(current));
		}

		static string Error(UID02137AE entity)
		{
			// Assert.Single fails the fact unless exactly one exception was recorded, then yields
			// its Logistic code, such as DataMiss.
			return Assert.Single(entity.Exceptions).Logistic;
		}

		static object Stored(string column, string code)
		{
			// ExecuteScalar returns the first column of the first row, or null when no row
			// matches, so Assert.Null on this means the row is absent. The column text is spliced
			// into the SQL, which lets callers pass SQLite expressions that join several columns
			// with ||.
			return Remarks.Exec("SELECT " + column + " FROM REMKTBM WHERE REMK_CODE = @p0", code);
		}

		[Fact]
		public void VerifyTrimsTheCodeAndNeedsAName()
		{
			// " A1 " should come back trimmed to "A1" with no error, while the second entity,
			// which has no name, gets exactly one DataMiss.
			List<UID02137AE> verified = Remarks.Model().Verify(new List<UID02137AE> { Entity(" A1 ", "one"), Entity("A2") });
			Assert.Equal("A1", verified[0].REMK_CODE);
			Assert.Empty(verified[0].Exceptions);
			Assert.Equal("DataMiss", Error(verified[1]));
		}

		[Fact]
		public void DefaultFillsThePageDefaultsAndKeepsTheRest()
		{
			// A ZZDEFAULT row for page UID02137A sets REMK_CONTENT to "none"; Default is expected
			// to replace the posted "text" with it and leave code and name, which have no default
			// row, as given.
			Remarks.Exec("INSERT INTO ZZDEFAULT VALUES ('UID02137A', 'REMK_CONTENT', 'none')");
			UID02137AE entity = Remarks.Model().Default(new List<UID02137AE> { Entity("A1", "one", "text") })[0];
			Assert.Equal(new[] { "A1", "one", "none" }, new[] { entity.REMK_CODE, entity.REMK_NAME01, entity.REMK_CONTENT });
		}

		[Fact]
		public void BrowsesInAscendingOrderAndStopsAtTheEnds()
		{
			// Rows go in out of order so that the results show browsing follows code order, not
			// insertion order.
			Remarks.Add("A2", "two");
			Remarks.Add("A1", "one");
			Remarks.Add("A3", "three");
			UID02137AM model = Remarks.Model();
			UID02137AE first = Retrieve(model, "FIRST");
			Assert.Equal(new[] { "A1", "one", "Verified" }, new[] { first.REMK_CODE, first.REMK_NAME01, first.DATA_STATUS_CODE });
			Assert.Equal("A3", Retrieve(model, "LAST").REMK_CODE);
			Assert.Equal("A3", Retrieve(model, "NEXT", "A2").REMK_CODE);
			Assert.Equal("A1", Retrieve(model, "PREV", "A2").REMK_CODE);
			// Moving NEXT from the last row yields DataEOF and marks the entity Unproven, and PREV
			// from the first yields DataBOF.
			UID02137AE end = Retrieve(model, "NEXT", "A3");
			Assert.Equal("DataEOF", Error(end));
			Assert.Equal("Unproven", end.DATA_STATUS_CODE);
			Assert.Equal("DataBOF", Error(Retrieve(model, "PREV", "A1")));
		}

		[Fact]
		public void BrowsesInDescendingOrderWhenZZOrderByAscIsNo()
		{
			// With ZZOrderByAsc set to NO the order flips: FIRST gives the highest code, A3, and
			// NEXT from A2 moves down to A1.
			Remarks.Exec("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			Remarks.Add("A3", "three");
			UID02137AM model = Remarks.Model();
			Assert.Equal("A3", Retrieve(model, "FIRST").REMK_CODE);
			Assert.Equal("A1", Retrieve(model, "LAST").REMK_CODE);
			Assert.Equal("A1", Retrieve(model, "NEXT", "A2").REMK_CODE);
			Assert.Equal("A3", Retrieve(model, "PREV", "A2").REMK_CODE);
		}

		[Fact]
		public void AnEmptyTableGivesDataBlankAndCancelStillVerifies()
		{
			UID02137AM model = Remarks.Model();
			// On an empty table FIRST and LAST report DataBlank, yet CANCEL from a code that does
			// not exist still comes back Verified.
			Assert.Equal("DataBlank", Error(Retrieve(model, "FIRST")));
			Assert.Equal("DataBlank", Error(Retrieve(model, "LAST")));
			Assert.Equal("Verified", Retrieve(model, "CANCEL", "A9").DATA_STATUS_CODE);
			model.Trans.Close();
			Remarks.Add("A2", "two");
			Remarks.Add("A1", "one");
			// CANCEL does not reload the current A2 but lands on the first record, A1.
			Assert.Equal("A1", Retrieve(model, "CANCEL", "A2").REMK_CODE);
		}

		[Fact]
		public void LookupFindsTheTextInTheChosenColumns()
		{
			// "apple" sits in A1's name and in B2's content, and only B2's content holds "green",
			// so the column list decides which row a lookup reaches.
			Remarks.Add("A1", "apple", "red");
			Remarks.Add("B2", "pear", "green apple");
			Remarks.Add("C3", "plum", "blue");
			UID02137AM model = Remarks.Model();
			// The column list may be one table-qualified name, several qualified names each led by
			// a semicolon, or a bare column name; "C" occurs only in C3's code.
			Assert.Equal("A1", Retrieve(model, "LOOKUP", "", "apple", "REMKTBM.REMK_NAME01").REMK_CODE);
			Assert.Equal("B2", Retrieve(model, "LOOKUP", "", "green", ";REMKTBM.REMK_CODE;REMKTBM.REMK_NAME01;REMKTBM.REMK_CONTENT").REMK_CODE);
			Assert.Equal("C3", Retrieve(model, "LOOKUP", "", "C", "REMK_CODE").REMK_CODE);
			UID02137AE none = Retrieve(model, "LOOKUP", "", "kiwi", "REMK_CODE");
			// A lookup that finds nothing marks the entity Unproven but records no exception,
			// unlike the DataEOF and DataBOF ends of browsing.
			Assert.Equal("Unproven", none.DATA_STATUS_CODE);
			Assert.Empty(none.Exceptions);
		}

		[Fact]
		public void ActiveTabAndTheDefaultRetrieveByCode()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			UID02137AM model = Remarks.Model();
			// ACTIVETAB and an empty command both load the record whose code is posted; with no
			// code posted the empty command falls back to the first record, and ACTIVETAB on an
			// unknown code gives Unproven.
			Assert.Equal("two", Retrieve(model, "ACTIVETAB", "A2").REMK_NAME01);
			Assert.Equal("two", Retrieve(model, "", "A2").REMK_NAME01);
			Assert.Equal("A1", Retrieve(model, "", "").REMK_CODE);
			Assert.Equal("Unproven", Retrieve(model, "ACTIVETAB", "A9").DATA_STATUS_CODE);
		}

		[Fact]
		public void TheUsersDataRightsLimitWhatIsSeenChangedAndDeleted()
		{
			// This row grants U1 security code S1 on REMKTBM; A1 carries S2, so FIRST skips to A2,
			// and Update and Delete on A1 answer DataNotFd as though the row did not exist.
			Remarks.Exec("INSERT INTO ZZACCESSAUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('U1', 'REMKTBM', 'S1')");
			Remarks.Add("A1", "one", "", "S2");
			Remarks.Add("A2", "two", "", "S1");
			UID02137AM model = Remarks.Model();
			Assert.Equal("A2", Retrieve(model, "FIRST").REMK_CODE);
			Assert.Equal("DataNotFd", Error(model.Update(Entity("A1", "new"))));
			Assert.Equal("DataNotFd", Error(model.Delete(Entity("A1"))));
		}

		[Fact]
		public void AddNewStoresTheRecordWithItsAuditAndSecurityColumns()
		{
			// With SECURITY_RIGHT 30 on U1's S1 grant, AddNew should trim " A1", stamp the add
			// user, add date and security code on the entity, and store the right value 30 too;
			// the || expression checks five stored columns in one query.
			Remarks.Exec("INSERT INTO ZZACCESSAUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('U1', 'REMKTBM', 'S1', 30)");
			UID02137AM model = Remarks.Model();
			UID02137AE added = model.AddNew(Entity(" A1", "one", "text"));
			model.Trans.Commit();
			Assert.Empty(added.Exceptions);
			Assert.Equal(new[] { "Verified", "U1", "S1" }, new[] { added.DATA_STATUS_CODE, added.UZADD_USER, added.USECURITY_CODE1 });
			Assert.NotEqual("", added.UZADD_DATE);
			Assert.Equal("one|text|U1|S1|30", Stored("REMK_NAME01 || '|' || REMK_CONTENT || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT", "A1"));
		}

		[Fact]
		public void AddNewRefusesAStoredCodeAndAMissingNameAndStoresOnlyOnCommit()
		{
			Remarks.Add("A1", "one");
			UID02137AM model = Remarks.Model();
			// A code already stored gives DataExist and an empty name DataMiss; A3 passes both
			// checks but is never committed, so after Close no row exists.
			Assert.Equal("DataExist", Error(model.AddNew(Entity("A1", "again"))));
			Assert.Equal("DataMiss", Error(model.AddNew(Entity("A2", ""))));
			model.AddNew(Entity("A3", "three"));
			model.Trans.Close();
			Assert.Null(Stored("REMK_CODE", "A3"));
		}

		[Fact]
		public void UpdateStoresNameAndContentWithTheChangeColumns()
		{
			Remarks.Add("A1", "one");
			UID02137AM model = Remarks.Model();
			// Update is expected to stamp the change user and date on the entity as well as
			// writing ZCHG_USER.
			UID02137AE changed = model.Update(Entity("A1", "new", "body"));
			model.Trans.Commit();
			Assert.Equal(new[] { "Verified", "U1" }, new[] { changed.DATA_STATUS_CODE, changed.UZCHG_USER });
			Assert.NotEqual("", changed.UZCHG_DATE);
			Assert.Equal("new|body|U1", Stored("REMK_NAME01 || '|' || REMK_CONTENT || '|' || ZCHG_USER", "A1"));
		}

		[Fact]
		public void UpdateAndDeleteNeedAStoredCode()
		{
			UID02137AM model = Remarks.Model();
			// An empty code on Update is reported against the REMK_CODE field by Name, while
			// Delete reports the same case as DataMiss; an unknown code gives DataNotFd for both.
			Assert.Equal("REMK_CODE", model.Update(Entity("", "name")).Exceptions[0].Name);
			Assert.Equal("DataNotFd", Error(model.Update(Entity("A9", "name"))));
			Assert.Equal("DataMiss", Error(model.Delete(Entity(""))));
			Assert.Equal("DataNotFd", Error(model.Delete(Entity("A9"))));
		}

		[Fact]
		public void DeleteRemovesTheRow()
		{
			Remarks.Add("A1", "one");
			Remarks.Add("A2", "two");
			UID02137AM model = Remarks.Model();
			// The delete only shows in the table after Commit; then A1 is gone and its neighbour
			// A2 remains.
			Assert.Empty(model.Delete(Entity("A1")).Exceptions);
			model.Trans.Commit();
			Assert.Null(Stored("REMK_CODE", "A1"));
			Assert.Equal("A2", Stored("REMK_CODE", "A2"));
		}

		[Fact]
		public void SearchListsTheQueryRowsWithTheKeysThatPickupReads()
		{
			Remarks.Add("A1", "apple", "red");
			Remarks.Add("B2", "pear", "green");
			Remarks.Add("C3", "pear", "blue");
			for (int i = 0; i < 10; i++) Remarks.Add("D" + i, "more");
			XEventArgs args = new XEventArgs();
			// Each Tn/Vn pair names a column and the text searched in it; only B2 has a name
			// containing "pea" and content containing "gree", since C3's name matches but its
			// content does not.
			args.Data["T1"] = "REMKTBM.REMK_NAME01";
			args.Data["V1"] = "pea";
			args.Data["T2"] = "REMKTBM.REMK_CONTENT";
			args.Data["V2"] = "gree";
			UID02137AM model = Remarks.Model();
			Dictionary<string, object> row = Assert.Single(model.Search(args, Entity("")).Wxf.Rows);
			// Result rows are keyed by the column name with its dot turned into an underscore.
			Assert.Equal("B2", row["REMKTBM_REMK_CODE"]);
			// PK_DATA is read back the way pickup reads it: Spliter cuts at '|', decodes each
			// piece from Base64 and splits name from value at '=', giving REMK_CODE B2; the raw
			// value must also equal the PK_DATA an entity with code B2 reports.
			Spliter key = new Spliter((string)row["PK_DATA"]) { DecodeBase64 = true };
			key.Split();
			Assert.Equal("B2", key["REMK_CODE"]);
			Assert.Equal(Entity("B2").PK_DATA, row["PK_DATA"]);
			// With 13 rows stored, Top 20 returns all 13, while Top 11 returns 12, one more than
			// Top.
			Assert.Equal(13, model.Search(new XEventArgs { Top = 20 }, Entity("")).Wxf.Rows.Count);
			Assert.Equal(12, model.Search(new XEventArgs { Top = 11 }, Entity("")).Wxf.Rows.Count);
		}

		[Fact]
		public void EachJobIsRefusedWithoutItsRight()
		{
			// NewDb with no rights leaves U1 without any right on UID02137A, so each job is
			// refused with its own code and the stored name stays "one".
			Remarks.NewDb();
			Remarks.Add("A1", "one");
			UID02137AM model = Remarks.Model();
			Assert.Equal("NotAccessRight", Error(Retrieve(model, "FIRST")));
			Assert.Equal("NotAccessRight", Error(model.Search(new XEventArgs(), Entity(""))));
			Assert.Equal("NotAddnewRight", Error(model.AddNew(Entity("A2", "two"))));
			Assert.Equal("NotUpdateRight", Error(model.Update(Entity("A1", "new"))));
			Assert.Equal("NotDeleteRight", Error(model.Delete(Entity("A1"))));
			Assert.Equal("one", Stored("REMK_NAME01", "A1"));
		}

		[Fact]
		public void UserDefineHandsTheEntityBackAsItCame()
		{
			UID02137AE entity = Entity("A1", "one");
			// UserDefine with a PRINT event is expected to return the very same instance with its
			// fields untouched.
			Assert.Same(entity, Remarks.Model().UserDefine(new XEventArgs { Events = "PRINT" }, entity));
			Assert.Equal("one", entity.REMK_NAME01);
		}
	}
}
