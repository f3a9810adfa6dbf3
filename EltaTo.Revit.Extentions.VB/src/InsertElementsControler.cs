namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// Drives the insert-elements tab of the bid insert form.
    /// </summary>
    public class InsertElementsControler
    {
        private readonly InsertElementsControl _control;

        public InsertElementsControler(InsertElementsControl control)
        {
            _control = control;
        }

        /// <summary>
        /// Set when the form closes so that the user can adjust the view; the form refreshes the
        /// tab once when it is shown again.
        /// </summary>
        public bool AdjustView { get; set; }

        /// <summary>Lays out and repaints the tab after the view has changed.</summary>
        public void Refresh()
        {
            _control.PerformLayout();
            _control.Refresh();
        }
    }
}
