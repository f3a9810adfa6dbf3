/*
 * Plain tree window tab that carries only a display name and a tag, with no tab images or
 * mouse-over behavior.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class TreeWindowTab : TreeViewTabProviderBase
    {
        public TreeWindowTab(string displayName, string tag)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
