using System;
using System.Collections;
using System.Web.UI.WebControls;
using CoreNET.Common.Base;

namespace CoreNET.Common.UI
{
    public class UtilityUI
    {
        /// <summary>Shows the error's message in the label; no error leaves the label as it is.</summary>
        public static void ShowError(Exception ex, Label label)
        {
            if (ex != null && label != null)
                label.Text = GetExceptionMessage(ex);
        }
        public static string GetExceptionMessage(Exception ex)
        {
            return ex.Message;
        }
        /// <summary>Loads the grid row's data keys into the record's fields of the same names.</summary>
        public static void SetDataKeysFromGridView(GridView grid, int rowIndex, BaseBO bo)
        {
            DataKey keys = grid.DataKeys[rowIndex];
            foreach (string name in grid.DataKeyNames)
                bo.SetValue(name, keys.Values[name]);
        }
        /// <summary>
        /// Puts a LabelField for each column after the grid's own columns, in place of the ones
        /// added before; modeGrid false makes them read-only. Fields that are already there stay,
        /// since a changed column list is saved with the field types and, on the next postback,
        /// rebuilds the columns without the templates of the view's own.
        /// </summary>
        public static void AddFields(GridView grid, string[] columns, bool modeGrid)
        {
            string added = "";
            foreach (DataControlField field in grid.Columns)
                if (field is LabelField)
                    added += ((LabelField)field).DataField + ",";
            if (added == string.Join(",", columns) + ",")
                return;
            for (int i = grid.Columns.Count - 1; i >= 0; i--)
                if (grid.Columns[i] is LabelField)
                    grid.Columns.RemoveAt(i);
            for (int i = 0; i < columns.Length; i++)
            {
                LabelField field = new LabelField();
                field.DataField = columns[i];
                field.HeaderText = columns[i];
                field.Number = i + 1;
                field.ReadOnly = !modeGrid;
                grid.Columns.Add(field);
            }
        }
        /// <summary>
        /// Shows each record as a node of the tree, named by its key fields; append false clears
        /// the tree first.
        /// </summary>
        public static void BindChild(string[] keys, TreeView tree, IList rows, bool append)
        {
            if (!append)
                tree.Nodes.Clear();
            foreach (IDataControl row in rows)
            {
                string[] values = new string[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                    values[i] = Convert.ToString(row.GetValue(keys[i]));
                tree.Nodes.Add(new TreeNode(string.Join(" - ", values)));
            }
        }
    }

    /// <summary>
    /// A data column whose cell holds the Label "ulbl_LabelVal" + Number, which the list controls
    /// mark when the row's record fails its rule. In edit mode it is a plain BoundField.
    /// </summary>
    public class LabelField : BoundField
    {
        public int Number
        {
            get { object number = ViewState["Number"]; return number == null ? 0 : (int)number; }
            set { ViewState["Number"] = value; }
        }

        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            if (cellType != DataControlCellType.DataCell || ((rowState & DataControlRowState.Edit) != 0 && !ReadOnly))
            {
                base.InitializeCell(cell, cellType, rowState, rowIndex);
                return;
            }
            Label label = new Label();
            label.ID = "ulbl_LabelVal" + Number;
            label.DataBinding += delegate(object sender, EventArgs e)
            {
                label.Text = Convert.ToString(GetValue(label.NamingContainer));
            };
            cell.Controls.Add(label);
        }
    }
}
