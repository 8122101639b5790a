/*
 * Drives the page through Browser postbacks to check how a row picked in one grid fills the next
 * level's grid. It also checks how the filter, tree and print options change that, and when the
 * level 2 and level 3 panels are dropped. Each test starts from a new Browser, so no state passes
 * between tests.
 */
using System.Linq;
using Xunit;

/// <summary>The master-detail jobs of Ascx_ViewList2 across the three levels.</summary>
public class DetailTests
{
    [Fact]
    public void SelectAtLevelOneOpensItsDetailsAtLevelTwo()
    {
        var browser = new Browser();
        // Select$2 picks the third row, Record 1.3, whose details are Record 2.4 to 2.6; the level
        // 2 title and link label both read Level 2.
        browser.Post("list1$ugrv_list", "Select$2");
        Assert.Equal(new[] { "Record 2.4", "Record 2.5", "Record 2.6" }, browser.Names("list2"));
        Assert.Equal("Level 2", browser.Text("ulbl_title_list2"));
        Assert.Equal("Level 2", browser.Text("ulbl_link2"));
        browser.AssertSelected("list1", 2);
    }

    [Fact]
    public void SelectAtLevelTwoOpensItsDetailsAtLevelThree()
    {
        var browser = new Browser();
        browser.Post("list1$ugrv_list", "Select$0");
        browser.Post("list2$ugrv_list", "Select$1");
        // Ten names starting at Record 3.13 form the level 3 page for the second level 2 row of
        // Record 1.1.
        Assert.Equal(Enumerable.Range(13, 10).Select(i => "Record 3." + i), browser.Names("list3"));
        Assert.Equal("Level 3", browser.Text("ulbl_title_list3"));
        browser.AssertSelected("list2", 1);
        // Picking another master at level 1 removes the level 3 panel.
        browser.Post("list1$ugrv_list", "Select$2");
        Assert.DoesNotContain("id=\"pnl_list_detil3\"", browser.Html);
    }

    [Fact]
    public void SelectWithRefreshFilterBindsTheFilterFormAndTheMasterListAgain()
    {
        var browser = new Browser("?RefreshFilter=true");
        browser.Post("list1$ugrv_list", "Select$3");
        // With RefreshFilter the filter grid is bound to the picked master, here row 3, Record
        // 1.4, and that master row stays selected.
        Assert.Matches("id=\"ugrv_filter\"[\\s\\S]*<td>Record 1.4</td>", browser.Html);
        browser.AssertSelected("list1", 3);
        Assert.Equal(new[] { "Record 2.7", "Record 2.8", "Record 2.9" }, browser.Names("list2"));
    }

    [Fact]
    public void TreeFilterShowsTheDetailsOrTheListWhenAMasterHasNone()
    {
        // TreeKeys lists the fields joined into each tree node's text, so Record 2.3 with Qty -3
        // reads Record 2.3 - -3.
        var browser = new Browser("?TreeKeys=Name,Qty");
        browser.Post("list1$ugrv_list", "Select$0");
        Assert.Contains(">Record 2.1 - 10</a>", browser.Html);
        Assert.Contains(">Record 2.3 - -3</a>", browser.Html);
        // While the tree shows the details, the level 2 list panel is left out.
        Assert.DoesNotContain("id=\"pnl_list_detil2\"", browser.Html);

        // Record 1.2 has no details, so the list panel is rendered with no rows.
        browser.Post("list1$ugrv_list", "Select$1");
        Assert.Contains("id=\"pnl_list_detil2\"", browser.Html);
        Assert.Empty(browser.Names("list2"));
    }

    [Fact]
    public void PrintOpensTheReportOfTheRow()
    {
        var browser = new Browser();
        browser.Post("list1$ugrv_list", "Print$1");
        // Row 1 puts id 2 into the report address, and level=1 matches the grid that was clicked.
        Assert.Contains("window.showModalDialog('Report.aspx?level=1&id=2&form=1','Cetak'", browser.Html);
    }

    [Fact]
    public void FailureWhileLinkingHidesTheDetailAndShowsTheError()
    {
        // With DefaultTabListDetil=0 the linking step fails: the null reference message lands in
        // ulbl_Error and the level 2 panel is not rendered.
        var browser = new Browser("?DefaultTabListDetil=0");
        browser.Post("list1$ugrv_list", "Select$0");
        Assert.Equal("Object reference not set to an instance of an object", browser.Text("ulbl_Error"));
        Assert.DoesNotContain("id=\"pnl_list_detil2\"", browser.Html);
    }

    [Fact]
    public void PagingDeleteAndEditHideTheDetailPanels()
    {
        // An empty command stands for deleting the ticked rows instead of a postback.
        foreach (var (command, argument) in new[] { ("list1$ugrv_list", "Page$2"), ("", ""), ("list1$ugrv_list", "Edit$1") })
        {
            // A new level 3 page for each case keeps one case's result out of the next.
            var browser = Browser.Level3();
            Assert.Contains("id=\"pnl_list_detil3\"", browser.Html);
            if (command == "") browser.Delete("list1"); else browser.Post(command, argument);
            Assert.DoesNotContain("id=\"pnl_list_detil2\"", browser.Html);
            Assert.DoesNotContain("id=\"pnl_list_detil3\"", browser.Html);
        }
    }

    [Fact]
    public void TicksAtLevelOneComeBackAfterGoingToAnotherPageAndBack()
    {
        var browser = new Browser();
        // ctl05 is the fourth row, because row controls start at ctl02 after the header's ctl01.
        browser.Tick("list1", "ctl05");
        browser.Post("list1$ugrv_list", "Page$3");
        Assert.StartsWith("<html>", browser.Html);
        browser.Post("list1$ugrv_list", "Page$1");
        // Back on page 1 the tick is restored for that row only.
        Assert.True(browser.Ticked("list1", "ctl05"));
        Assert.False(browser.Ticked("list1", "ctl04"));
    }
}
