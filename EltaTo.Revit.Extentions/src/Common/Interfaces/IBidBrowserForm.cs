/*
 * Contract that lets a form apply a row filter taken from a tree node.
 */
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IBidBrowserForm
    {
        void SetRowFilter(TreeNode node);
    }
}
