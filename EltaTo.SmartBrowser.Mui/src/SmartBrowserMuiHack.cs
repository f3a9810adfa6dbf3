/*
 * Declares an empty public class in this namespace, with no members.
 */
namespace EltaTo.SmartBrowser.Mui;

public class SmartBrowserMuiHack
{
}
