using System;
using System.Collections;
using System.Reflection;
using System.Web;

namespace CoreNET.Common.Base
{
    /// <summary>
    /// The record base. Its fields are the public properties that can be written, except Selected,
    /// which marks a record ticked in a list. Nourut is the record's number in the list it was
    /// last shown in.
    /// </summary>
    public abstract class BaseBO : IDataControl
    {
        public bool Selected { get; set; }
        public int Nourut { get; set; }

        public string[] GetFields()
        {
            ArrayList fields = new ArrayList();
            foreach (PropertyInfo property in GetType().GetProperties())
                if (property.CanWrite && property.Name != "Selected")
                    fields.Add(property.Name);
            return (string[])fields.ToArray(typeof(string));
        }
        public object GetValue(string name)
        {
            return GetProperty(name).GetValue(this, null);
        }
        /// <summary>
        /// Converts the value to the field's type, so values typed in a grid can be set as text.
        /// </summary>
        public void SetValue(string name, object value)
        {
            PropertyInfo property = GetProperty(name);
            property.SetValue(this, value == null ? null : Convert.ChangeType(value, property.PropertyType), null);
        }
        public PropertyInfo GetProperty(string name)
        {
            return GetType().GetProperty(name);
        }
        public void CopyFrom(BaseBO other)
        {
            foreach (string field in GetFields())
                SetValue(field, other.GetValue(field));
        }

        /// <summary>Stores the current record's values in the data.</summary>
        public abstract void Save(HttpContext context);
        /// <summary>Removes this record from the data.</summary>
        public abstract void Delete(HttpContext context);
    }
}
