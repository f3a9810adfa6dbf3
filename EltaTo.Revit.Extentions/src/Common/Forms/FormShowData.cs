using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// Window that shows data to the user.
    /// </summary>
    public class FormShowData : Form
    {
    }
}
