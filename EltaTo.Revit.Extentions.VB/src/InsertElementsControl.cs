using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// The insert-elements tab of the bid insert form: a split panel, and the controller that
    /// refreshes it.
    /// </summary>
    public class InsertElementsControl : UserControl
    {
        public SplitContainer splitContainerMain;

        public InsertElementsControl()
        {
            splitContainerMain = new SplitContainer { Name = "splitContainerMain", Dock = DockStyle.Fill };
            Controls.Add(splitContainerMain);
            InsertElementsControler = new InsertElementsControler(this);
        }

        public InsertElementsControler InsertElementsControler { get; }
    }
}
