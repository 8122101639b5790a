/*
 * Checks the first load: level 1 lists Record 1.1 to 1.10, its pager reaches page 3, and no level
 * 2 grid is rendered before a row is picked.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void PageOpensOnLevelOnesFirstPageWithItsPager()
    {
        var browser = new Browser();
        Assert.Equal(new[] { "Record 1.1", "Record 1.2", "Record 1.3", "Record 1.4", "Record 1.5",
            "Record 1.6", "Record 1.7", "Record 1.8", "Record 1.9", "Record 1.10" }, browser.Names("list1"));
        Assert.Contains("__doPostBack(&#39;list1$ugrv_list&#39;,&#39;Page$3&#39;)", browser.Html);
        Assert.DoesNotContain("list2_ugrv_list", browser.Html);
    }
}
