namespace EltaTo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// View model of a combo box of host items, shown under its caption.
    /// </summary>
    public class ComboBoxRevitVM
    {
        public string Caption { get; set; }

        public ComboBoxRevitVM(string caption)
        {
            Caption = caption;
        }
    }
}
