/*
 * Context-menu controller deriving from Modify2CommonCommandsCntroller. Its constructor is empty,
 * and its InitalizeMenuCommands override only calls the base version, so the commands it sets up
 * are exactly those of the base controller.
 */
using System.Windows.Forms;

using EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands;


using EltaTo.Revit.Extentions.Common.CategoryConfiguration.Modify2MenuCommands;
using EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers;


namespace EltaTo.Revit.Extentions.Common.CategoryConfiguration.ConfigurationControllers
{
    public class Modify2DataGridViewContextMenuController : Modify2CommonCommandsCntroller
    {
        public Modify2DataGridViewContextMenuController()
        {

        }

        public override void InitalizeMenuCommands()
        {
            base.InitalizeMenuCommands();
        }
    }
}
