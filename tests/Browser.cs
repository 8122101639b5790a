using Xunit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

/// <summary>
/// Drives the running site as a browser does: one session a Browser, and each post sends back the
/// fields the last page rendered (hidden fields, text boxes, ticked boxes) with the event asked for.
/// </summary>
public class Browser
{
    static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site) };
    public string Html;

    public Browser(string query = "")
    {
        Html = client.GetStringAsync("Default.aspx" + query).Result;
    }

    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
        {
            string tag = input.Value, type = Attr(tag, "type"), name = Attr(tag, "name");
            if (type == "hidden" || type == "text" || (type == "checkbox" && tag.Contains("checked")))
                fields[name] = type == "checkbox" ? "on" : WebUtility.HtmlDecode(Attr(tag, "value") ?? "");
        }
        return fields;
    }

    static string Attr(string tag, string name)
    {
        Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>Posts back as __doPostBack(target, argument) after change has set the fields.</summary>
    public string Post(string target, string argument = "", Action<Dictionary<string, string>> change = null)
    {
        var fields = Fields();
        fields["__EVENTTARGET"] = target;
        fields["__EVENTARGUMENT"] = argument;
        change?.Invoke(fields);
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
        var response = client.PostAsync(action, new FormUrlEncodedContent(fields)).Result;
        Html = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, Html);
        return Html;
    }

    /// <summary>Ticks or clears a row's box (AutoPostBack) in the list with the given prefix; the header row ctl01 holds chkAll.</summary>
    public string Tick(string list, string row, bool on = true, string box = "uchk_delete")
    {
        string name = list + "$ugrv_list$" + row + "$" + box;
        return Post(name, "", f => { if (on) f[name] = "on"; else f.Remove(name); });
    }

    /// <summary>Clicks the list's delete image button.</summary>
    public string Delete(string list)
    {
        return Post("", "", f => { f[list + "$ubtn_Delete.x"] = "1"; f[list + "$ubtn_Delete.y"] = "1"; });
    }

    /// <summary>The text of each data row's label ulbl_LabelVal1 (the Name column) in a list.</summary>
    public List<string> Names(string list)
    {
        var names = new List<string>();
        foreach (Match m in Regex.Matches(Html, "id=\"" + list + "_ugrv_list_ctl\\d+_ulbl_LabelVal1_\\d+\">([^<]*)<"))
            names.Add(m.Groups[1].Value);
        return names;
    }

    public bool Ticked(string list, string row)
    {
        return Regex.IsMatch(Html, "<input id=\"" + list + "_ugrv_list_" + row + "_uchk_delete_\\d+\" type=\"checkbox\" name=\"[^\"]*\" checked=\"checked\"");
    }

    /// <summary>Opens level 3 on the twelve details of record 2.1, the first detail of record 1.1.</summary>
    public static Browser Level3(string query = "")
    {
        var browser = new Browser(query);
        browser.Post("list1$ugrv_list", "Select$0");
        browser.Post("list2$ugrv_list", "Select$0");
        Assert.Equal(System.Linq.Enumerable.Range(1, 10).Select(i => "Record 3." + i), browser.Names("list3"));
        return browser;
    }

    /// <summary>Checks that the list's row with this DataItemIndex is the one shown selected.</summary>
    public void AssertSelected(string list, int row)
    {
        Assert.Matches("<tr class=\"selected\">\\s*<td><span title=\"" + row + "\"><input id=\"" + list + "_", Html);
    }

    public string Text(string id)
    {
        Match m = Regex.Match(Html, "<span id=\"" + id + "\"[^>]*>([^<]*)</span>");
        return m.Success ? m.Groups[1].Value : null;
    }
}
