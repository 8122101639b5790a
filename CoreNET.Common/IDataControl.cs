using System.Collections;
using System.Reflection;
using System.Web;

namespace CoreNET.Common.Base
{
    /// <summary>
    /// A data control holds one current record whose fields are read and written by name.
    /// </summary>
    public interface IDataControl
    {
        string[] GetFields();
        object GetValue(string name);
        void SetValue(string name, object value);
        PropertyInfo GetProperty(string name);
    }

    /// <summary>
    /// A data control as the list screens use it: its list properties, its views, the columns it
    /// shows, its rule, and the keys that link it to the page and to its master record.
    /// </summary>
    public interface IDataControlUI : IDataControl
    {
        object GetProperties();
        void SetPageKey(HttpContext context);
        System.Exception ValidateValue(HttpContext context);
        void SetLinkKey(HttpContext context, int index);
        void SetFilterKey(BaseBO master);
        IList View(string name);
        string[] GetColumns();
    }
}
