namespace CoreNET.Common.UI
{
    /// <summary>The screen that holds the lists: its main data control and its detail links.</summary>
    public interface IViewList
    {
        object GetDataControl();
        void SetTitleLinks(IBaseViewList basePage, int index);
    }

    /// <summary>A screen with a detail list.</summary>
    public interface IViewList2
    {
        IBaseViewList GetBasePage2();
    }

    /// <summary>A screen with a list of the details' details.</summary>
    public interface IViewList3
    {
        object GetDataControl3();
        IBaseViewList GetBasePage3();
    }
}
