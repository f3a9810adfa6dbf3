namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// One node of the framing configuration tree: its caption, its icon, the tag its tabs are
    /// found by, the preview image shown for it and whether the running tool shows it.
    /// </summary>
    public class TreeNodeInfoVM
    {
        public TreeNodeInfoVM(string displayName, string resourceImage, string tag, string previewResourceImage)
        {
            DisplayName = displayName;
            ResourceImage = resourceImage;
            TAG = tag;
            PreviewResourceImage = previewResourceImage;
        }

        public string DisplayName { get; set; }

        public string ResourceImage { get; set; }

        public string TAG { get; set; }

        public string PreviewResourceImage { get; set; }

        public bool IsVisible { get; set; } = true;
    }
}
