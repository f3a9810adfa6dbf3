namespace EltaTo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// One entry of a combo box of host items: its name, the group it is listed under and the
    /// unique id of the host item it stands for.
    /// </summary>
    public class ComboBoxRevitItem
    {
        public string Name { get; set; }

        public string GroupName { get; set; }

        public string TypeUID { get; set; }
    }
}
