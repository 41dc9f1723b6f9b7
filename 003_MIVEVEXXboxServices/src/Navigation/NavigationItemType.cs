/*
 * Kinds of navigation target a page can declare for its legend.
 */
namespace MIVEVEX.Xbox.Services.Navigation
{
    public enum NavigationItemType
    {
        Default,
        Endpoint,
        ModalDialog,
        Search,
        Home
    }
}
