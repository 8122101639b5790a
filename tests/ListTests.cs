/*
 * Checks the grid's own jobs at level 3, reached through Browser.Level3: paging, selecting,
 * editing in the grid or in a form, saving, cancelling, deleting ticked rows and using the header
 * box. The paging and header box handlers are checked on level 1 as well. Typed input is sent by
 * changing the posted form fields through the callback given to Post. A stale page is replayed by
 * putting saved HTML back before posting.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The list jobs, at level 3 (Ascx_ViewList) and, for the same handlers, at level 1 (Ascx_ViewList2).</summary>
public class ListTests
{
    /// <summary>
    /// Level 1 holds 25 records, ten to a page, so page 3 has only these five; once page 2's ten
    /// are deleted, these five move up to page 2.
    /// </summary>
    static readonly string[] Level1Page3 = { "Record 1.21", "Record 1.22", "Record 1.23", "Record 1.24", "Record 1.25" };

    /// <summary>Posts the update of a row in edit mode with its Qty (its last text box) typed.</summary>
    static void Update(Browser browser, string row, string command, string qty)
    {
        // Takes the last text input named under the given row, which is the Qty box, and uses its
        // full name as the form key.
        string box = Regex.Matches(browser.Html, "type=\"text\" [^>]*name=\"(list3\\$ugrv_list\\$" + row + "\\$[^\"]+)\"").Last().Groups[1].Value;
        browser.Post("list3$ugrv_list", command, f => f[box] = qty);
    }

    [Fact]
    public void PagerShowsThePageAskedFor()
    {
        var browser = Browser.Level3();
        // Level 3 shows ten rows a page, so page 2 holds the remaining two plus a link back to
        // page 1.
        browser.Post("list3$ugrv_list", "Page$2");
        Assert.Equal(new[] { "Record 3.11", "Record 3.12" }, browser.Names("list3"));
        Assert.Contains("__doPostBack(&#39;list3$ugrv_list&#39;,&#39;Page$1&#39;)", browser.Html);
    }

    [Fact]
    public void SelectLoadsTheRowAndNamesIt()
    {
        var browser = Browser.Level3();
        // Row 1 is Record 3.2, and its name becomes the form title.
        browser.Post("list3$ugrv_list", "Select$1");
        Assert.Equal("Record 3.2", browser.Text("ulbl_title_form"));
        browser.AssertSelected("list3", 1);
    }

    [Fact]
    public void SelectOrFormEditOfARecordDeletedMeanwhileShowsTheError()
    {
        var browser = Browser.Level3("?EntryStyle=1");
        // The page is saved before the delete, so the later posts still carry Record 3.2 (ctl03,
        // id 2), which no longer exists by then.
        string stale = browser.Html;
        browser.Tick("list3", "ctl03");
        browser.Delete("list3");
        browser.Html = stale;
        browser.Post("list3$ugrv_list", "Select$1");
        // A select shows the message in ulbl_Error, while an edit with EntryStyle=1 raises it as a
        // client alert.
        Assert.Equal("Data 2 tidak ditemukan.", browser.Text("ulbl_Error"));
        browser.Html = stale;
        browser.Post("list3$ugrv_list", "Edit$1");
        Assert.Contains("alert(\"Data 2 tidak ditemukan.\")", browser.Html);
    }

    [Fact]
    public void TickedRowsAreDeletedAndTheListComesBackWithoutThem()
    {
        var browser = Browser.Level3();
        browser.Tick("list3", "ctl02");
        browser.Tick("list3", "ctl04");
        browser.Delete("list3");
        // ctl02 and ctl04 are rows 0 and 2, Record 3.1 and 3.3; twelve records less two still fill
        // a page of ten.
        Assert.Equal(new[] { "Record 3.2", "Record 3.4" }, browser.Names("list3").Take(2));
        Assert.Equal(10, browser.Names("list3").Count);
    }

    [Fact]
    public void HeaderBoxOnPageTwoSelectsEveryRowOfThatPageOnly()
    {
        var browser = Browser.Level3();
        browser.Post("list3$ugrv_list", "Page$2");
        // The header box sits in the header row, ctl01.
        browser.Tick("list3", "ctl01", box: "chkAll");
        Assert.True(browser.Ticked("list3", "ctl02") && browser.Ticked("list3", "ctl03"));
        browser.Delete("list3");
        // Only page 2's two rows are deleted, which leaves Record 3.1 to 3.10.
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "Record 3." + i), browser.Names("list3"));

        browser = new Browser();
        browser.Post("list1$ugrv_list", "Page$2");
        browser.Tick("list1", "ctl01", box: "chkAll");
        browser.Delete("list1");
        Assert.Equal(Level1Page3, browser.Names("list1"));
    }

    [Fact]
    public void HeaderBoxClearedUnselectsEveryRow()
    {
        var browser = Browser.Level3();
        browser.Tick("list3", "ctl01", box: "chkAll");
        // Unticked boxes are not posted, so removing every field of the grid from the form acts as
        // a cleared header box.
        browser.Post("list3$ugrv_list$ctl01$chkAll", "", f => { foreach (var k in f.Keys.Where(k => k.StartsWith("list3$ugrv_list$")).ToList()) f.Remove(k); });
        Assert.False(browser.Ticked("list3", "ctl02"));
        browser.Delete("list3");
        // Nothing was deleted, so a full page of ten remains.
        Assert.Equal(10, browser.Names("list3").Count);
    }

    [Fact]
    public void TicksComeBackAfterGoingToAnotherPageAndBack()
    {
        var browser = Browser.Level3();
        browser.Tick("list3", "ctl03");
        browser.Post("list3$ugrv_list", "Page$2");
        Assert.StartsWith("<html>", browser.Html);
        // Page 2 does not show page 1's tick; the tick is kept for the return to page 1.
        Assert.False(browser.Ticked("list3", "ctl03"));
        browser.Post("list3$ugrv_list", "Page$1");
        Assert.True(browser.Ticked("list3", "ctl03"));
        Assert.False(browser.Ticked("list3", "ctl02"));
    }

    [Fact]
    public void EditOpensTheRowInTheGridButRefusesTypeHUnlessForceEdit()
    {
        var browser = Browser.Level3();
        browser.Post("list3$ugrv_list", "Edit$1");
        Assert.Contains("value=\"Record 3.2\"", browser.Html);
        browser.Post("list3$ugrv_list", "Edit$0");
        // Row 0 is refused with this message and no text box shows its value; ForceEdit=true lets
        // the same row open.
        Assert.Equal("Data ini tidak bisa diedit detilnya!", browser.Text("ulbl_Error"));
        Assert.DoesNotContain("value=\"Record 3.1\"", browser.Html);

        browser = Browser.Level3("?ForceEdit=true");
        browser.Post("list3$ugrv_list", "Edit$0");
        Assert.Contains("value=\"Record 3.1\"", browser.Html);
    }

    [Fact]
    public void FormEditOpensTheEntryPanelOnTheRecord()
    {
        var browser = Browser.Level3("?EntryStyle=1");
        browser.Post("list3$ugrv_list", "Edit$1");
        // The record is shown read-only in ugrv_entry inside upnl_Entry, with no lookup panel and
        // no text input.
        Assert.Matches("<div id=\"upnl_Entry\">\\s*<div>\\s*<table[^>]*id=\"ugrv_entry\"[\\s\\S]*<td>Record 3.2</td>", browser.Html);
        Assert.DoesNotContain("id=\"upnl_Lookup\"", browser.Html);
        Assert.DoesNotContain("type=\"text\"", browser.Html);
    }

    [Fact]
    public void EditWithRefreshFilterAtLevelOneFillsTheFilterForm()
    {
        var browser = new Browser("?RefreshFilter=true");
        browser.Post("list1$ugrv_list", "Edit$1");
        // With RefreshFilter at level 1, an edit fills both the filter grid and the edit box with
        // Record 1.2.
        Assert.Matches("id=\"ugrv_filter\"[\\s\\S]*<td>Record 1.2</td>", browser.Html);
        Assert.Contains("value=\"Record 1.2\"", browser.Html);
    }

    [Fact]
    public void UpdateSavesTheTypedValueOrSaysWhyNot()
    {
        var browser = Browser.Level3();
        browser.Post("list3$ugrv_list", "Edit$1");
        // Row 1 in edit mode is control ctl03; after saving, the value 25 replaces the text boxes
        // and a black label reports the save.
        Update(browser, "ctl03", "Update$1", "25");
        Assert.Matches("<span id=\"ulbl_Error\" style=\"color:Black;\">Data tersimpan.</span>", browser.Html);
        Assert.Contains(">25</span>", browser.Html);
        Assert.DoesNotContain("type=\"text\"", browser.Html);

        browser.Post("list3$ugrv_list", "Edit$1");
        // A negative Qty is refused with a red label, and the stored 25 stays.
        Update(browser, "ctl03", "Update$1", "-1");
        Assert.Matches("<span id=\"ulbl_Error\" style=\"color:Red;\">Qty tidak boleh negatif.</span>", browser.Html);
        Assert.Contains(">25</span>", browser.Html);
    }

    [Fact]
    public void CancelLeavesEditModeWithoutSaving()
    {
        var browser = Browser.Level3();
        browser.Post("list3$ugrv_list", "Edit$1");
        // Cancel posts 99, but the value is not saved and edit mode ends.
        Update(browser, "ctl03", "Cancel$1", "99");
        Assert.DoesNotContain("type=\"text\"", browser.Html);
        Assert.DoesNotContain(">99</span>", browser.Html);
    }

    [Fact]
    public void RecordFailingItsRuleIsMarkedInItsValidatedColumn()
    {
        var browser = Browser.Level3();
        // Row ctl04, Record 3.3 with Qty -3, is the only list3 cell with the rule's tooltip, and
        // it is shown in red.
        Assert.Matches("id=\"list3_ugrv_list_ctl04_ulbl_LabelVal3_2\" title=\"Qty tidak boleh negatif.\" style=\"color:Red;\">-3<", browser.Html);
        Assert.Single(Regex.Matches(browser.Html, "id=\"list3_[^\"]*\" title=\"Qty tidak boleh negatif.\""));
    }

    [Fact]
    public void PositionRegistersTheRowCheckboxesInItsClientArray()
    {
        var browser = Browser.Level3();
        browser.Tick("list3", "ctl02");
        // Each client id ends in its row index, ctl02 with 0 and ctl03 with 1, and the array
        // begins with these two rows.
        Assert.Contains("var CheckBoxIDs3 =  new Array('list3_ugrv_list_ctl02_uchk_delete_0', 'list3_ugrv_list_ctl03_uchk_delete_1',", browser.Html);
    }
}
