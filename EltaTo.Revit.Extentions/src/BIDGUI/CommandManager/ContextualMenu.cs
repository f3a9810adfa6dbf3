/*
 * Declares ContextualMenu, an empty class with only a parameterless constructor.
 */
using System.Windows.Forms;



namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
	public class ContextualMenu
	{
		public ContextualMenu()
		{
		}
	}
}
