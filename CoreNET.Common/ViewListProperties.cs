using CoreNET.Common.Utils;

namespace CoreNET.Common.UI
{
    /// <summary>
    /// How a list screen behaves; each data control carries its own.
    /// </summary>
    public class ViewListProperties
    {
        public ViewListProperties()
        {
            EntryStyle = (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow;
            DefaultTabListDetil = 1;
            ModeGrid = true;
        }

        /// <summary>Lets rows of type "H" be edited.</summary>
        public bool ForceEdit { get; set; }
        /// <summary>A WebEnumCollection.ViewListPropertiesEntryStyle value.</summary>
        public int EntryStyle { get; set; }
        /// <summary>Binds the filter form and the list again before an edit or after a select.</summary>
        public bool RefreshFilter { get; set; }
        /// <summary>Binds the parent list again after an update.</summary>
        public bool RefreshParent { get; set; }
        /// <summary>The data column whose label is marked when the record fails its rule.</summary>
        public int ValidatedCol { get; set; }
        /// <summary>The detail tab that a select opens.</summary>
        public int DefaultTabListDetil { get; set; }
        public string TitleList { get; set; }
        /// <summary>The fields that the tree filter shows, or null for no tree.</summary>
        public string[] TreeKeys { get; set; }
        /// <summary>Whether the data columns can be edited in the grid.</summary>
        public bool ModeGrid { get; set; }
    }
}
