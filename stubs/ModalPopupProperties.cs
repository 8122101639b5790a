// Stand-in for the outside AtlasControlToolkit assembly, which no package registry serves: the
// list controls only hand ModalPopupProperties on, and call none of its members.
namespace AtlasControlToolkit
{
    public class ModalPopupProperties
    {
    }
}
