using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using CoreNET.Common;
using CoreNET.Common.Base;
using CoreNET.Common.UI;

/// <summary>
/// The start page's data control for one level of records, kept in memory in the session and
/// seeded when the session starts. A record of a lower level belongs to the record of the level
/// above whose ID is its ParentID. The rule: Qty may not be negative.
/// </summary>
public class SampleRecord : BaseBO, IDataControlUI
{
    private int _Level;
    private int _ParentFilter;
    private ViewListProperties _Properties = new ViewListProperties();

    public SampleRecord(int level)
    {
        _Level = level;
        _Properties.TitleList = "Level " + level;
        _Properties.ValidatedCol = 3;
    }

    public int ID { get; set; }
    public int ParentID { get; set; }
    public string Type { get; set; }
    public string Name { get; set; }
    public int Qty { get; set; }
    public string UrlRpt
    {
        get { return "Report.aspx?level=" + _Level + "&id=" + ID; }
    }

    public override string ToString()
    {
        return Name;
    }

    private IList Rows(HttpContext context)
    {
        return (IList)context.Session["rows" + _Level];
    }

    /// <summary>The stored record whose ID this record holds, or null when there is none.</summary>
    private SampleRecord Stored(HttpContext context)
    {
        foreach (SampleRecord row in Rows(context))
            if (row.ID == ID)
                return row;
        return null;
    }

    /// <summary>
    /// Stores perParent records for each parent ID, numbered from 1 in each group: the first is
    /// of type "H" and the third fails the rule. Returns the new IDs.
    /// </summary>
    public static ArrayList Seed(HttpSessionState session, int level, IList parentIDs, int perParent)
    {
        ArrayList rows = new ArrayList();
        ArrayList ids = new ArrayList();
        foreach (int parentID in parentIDs)
            for (int k = 1; k <= perParent; k++)
            {
                SampleRecord row = new SampleRecord(level);
                row.ID = rows.Count + 1;
                row.ParentID = parentID;
                row.Type = k == 1 ? "H" : "D";
                row.Name = "Record " + level + "." + row.ID;
                row.Qty = k == 3 ? -k : k * 10;
                rows.Add(row);
                ids.Add(row.ID);
            }
        session["rows" + level] = rows;
        return ids;
    }

    public object GetProperties()
    {
        return _Properties;
    }
    /// <summary>Loads the rest of the record whose ID this record holds.</summary>
    public void SetPageKey(HttpContext context)
    {
        SampleRecord row = Stored(context);
        if (row == null)
            throw new Exception("Data " + ID + " tidak ditemukan.");
        CopyFrom(row);
    }
    public Exception ValidateValue(HttpContext context)
    {
        return Qty < 0 ? new Exception("Qty tidak boleh negatif.") : null;
    }
    public void SetLinkKey(HttpContext context, int index)
    {
        context.Session[ConstantApp.SESSION_LINK] = index.ToString();
    }
    public void SetFilterKey(BaseBO master)
    {
        _ParentFilter = (int)master.GetValue("ID");
    }
    /// <summary>The records of the master set by SetFilterKey (all, at level 1), numbered.</summary>
    public IList View(string name)
    {
        ArrayList list = new ArrayList();
        foreach (SampleRecord row in Rows(HttpContext.Current))
            if (_Level == 1 || row.ParentID == _ParentFilter)
            {
                row.Nourut = list.Count;
                list.Add(row);
            }
        return list;
    }
    public string[] GetColumns()
    {
        return new string[] { "Name", "Type", "Qty" };
    }
    public override void Save(HttpContext context)
    {
        Stored(context).CopyFrom(this);
    }
    public override void Delete(HttpContext context)
    {
        Rows(context).Remove(this);
    }
}
