using EltaTo.RoofSplit.Forms;

namespace EltaTo.RoofSplit.SplitManager
{
    public partial class RoofSplitManager
    {
        /// <summary>
        /// Shows the floating menu of the roof split jobs, which stays open beside the host and
        /// runs its jobs through this manager.
        /// </summary>
        public void ShowFloatingManagerMenuWpf()
        {
            new WindowFloatingSplitMenu(this) { Name = "FormRoofSplitFloatingMenuPelreLia" }.Show();
        }
    }
}
