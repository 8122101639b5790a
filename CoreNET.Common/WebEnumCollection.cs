namespace CoreNET.Common.Utils
{
    public class WebEnumCollection
    {
        /// <summary>
        /// How a list row is edited: in an entry form, or in the grid row itself. The form style
        /// is tested as a bit.
        /// </summary>
        public enum ViewListPropertiesEntryStyle
        {
            GridView_EditRow_Form = 1,
            GridView_EditRow = 2,
            GridView_EditRow_Description = 4
        }
    }
}
