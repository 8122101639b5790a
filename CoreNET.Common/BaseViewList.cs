using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using AtlasControlToolkit;
using CoreNET.Common.Base;
using CoreNET.Common.Exceptions;

namespace CoreNET.Common.UI
{
    /// <summary>
    /// The list screen of one data control: it binds the control's records to its grid, keeps
    /// them in Session["listrows" + Position] for the checkbox handlers, and does the grid's work.
    /// </summary>
    public class BaseViewList : IBaseViewList
    {
        public IDataControlUI dc;
        public GridView ugrv_list;
        public GridView ugrv_filter;
        /// <summary>The entry form that a select fills with the record.</summary>
        public GridView ugrv_entry;
        public int Position;

        public BaseViewList(GridView list, IDataControlUI dc, int position)
        {
            this.ugrv_list = list;
            this.dc = dc;
            this.Position = position;
        }

        public ViewListProperties GetViewListProperties()
        {
            return (ViewListProperties)dc.GetProperties();
        }

        public Exception BindList(bool keepPage)
        {
            return BindList(keepPage, false);
        }
        /// <summary>
        /// Shows the data control's "List" view; keepPage false goes back to the first page, and
        /// endEdit leaves edit mode.
        /// </summary>
        public Exception BindList(bool keepPage, bool endEdit)
        {
            try
            {
                IList rows = dc.View("List");
                HttpContext.Current.Session["listrows" + Position] = rows;
                if (!keepPage)
                    ugrv_list.PageIndex = 0;
                if (endEdit)
                    ugrv_list.EditIndex = -1;
                ugrv_list.DataSource = rows;
                ugrv_list.DataBind();
            }
            catch (Exception ex) { return ex; }
            return null;
        }

        /// <summary>
        /// Select and Print load the row's record into the data control; Select also marks the
        /// row, names the record in the title and fills the entry form. Other commands pass.
        /// </summary>
        public Exception ugrv_list_RowCommand(object sender, GridViewCommandEventArgs e, ModalPopupProperties mpp, Label title)
        {
            if (e.CommandName != "Select" && e.CommandName != "Print")
                return null;
            try
            {
                int index = int.Parse(e.CommandArgument.ToString());
                LoadRow(index);
                if (e.CommandName == "Select")
                {
                    ugrv_list.SelectedIndex = index;
                    title.Text = dc.ToString();
                    if (ugrv_entry != null)
                        BindDataFormEntry(ugrv_entry, Position);
                }
            }
            catch (Exception ex) { return ex; }
            return null;
        }
        /// <summary>Loads the record of the grid row into the data control.</summary>
        private void LoadRow(int rowIndex)
        {
            UtilityUI.SetDataKeysFromGridView(ugrv_list, rowIndex, (BaseBO)dc);
            dc.SetPageKey(HttpContext.Current);
        }
        public Exception ugrv_list_RowCreated(object sender, GridViewRowEventArgs e)
        {
            return null;
        }
        public Exception ugrv_list_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ugrv_list.PageIndex = e.NewPageIndex;
            return BindList(true, true);
        }
        /// <summary>Deletes the records ticked in the list and binds it again.</summary>
        public Exception ubtn_Delete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                foreach (BaseBO row in (IList)HttpContext.Current.Session["listrows" + Position])
                    if (row.Selected)
                        row.Delete(HttpContext.Current);
            }
            catch (Exception ex) { return ex; }
            return BindList(true, true);
        }
        public Exception ugrv_list_RowEditing(object sender, GridViewEditEventArgs e)
        {
            ugrv_list.EditIndex = e.NewEditIndex;
            return BindList(true);
        }
        /// <summary>
        /// Saves the values typed in the row when the record keeps its rule. The result is always
        /// an exception: an InfoException when saved, else the reason.
        /// </summary>
        public Exception ugrv_list_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Exception err;
            try
            {
                LoadRow(e.RowIndex);
                // A grid bound by hand leaves NewValues empty: the row's cells give them.
                GridViewRow row = ugrv_list.Rows[e.RowIndex];
                for (int i = 0; i < ugrv_list.Columns.Count; i++)
                    ugrv_list.Columns[i].ExtractValuesFromCell(e.NewValues, (DataControlFieldCell)row.Cells[i], row.RowState, true);
                foreach (DictionaryEntry value in e.NewValues)
                    dc.SetValue((string)value.Key, value.Value);
                err = dc.ValidateValue(HttpContext.Current);
                if (err == null)
                {
                    ((BaseBO)dc).Save(HttpContext.Current);
                    err = new InfoException("Data tersimpan.");
                }
            }
            catch (Exception ex) { err = ex; }
            BindList(true, true);
            return err;
        }
        public Exception ugrv_list_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            return BindList(true, true);
        }
        /// <summary>Fills a form with the data control's current record.</summary>
        public void BindDataFormEntry(GridView form, int position)
        {
            form.DataSource = new object[] { dc };
            form.DataBind();
        }
        /// <summary>Puts the screen in list mode: out of edit mode, with its list bound.</summary>
        public void SetModePage()
        {
            BindList(true, true);
        }
    }
}
