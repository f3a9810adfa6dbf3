/*
 * Contract that reacts after a tree node is selected and receives the grid by reference.
 */
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface ITreeViewNodeCommandsProceeder
    {
        void AfterSelect(ref DataGridView dataGridView, TreeNode node);
    }
}
