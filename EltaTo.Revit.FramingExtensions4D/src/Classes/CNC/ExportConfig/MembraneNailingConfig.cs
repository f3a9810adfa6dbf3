/*
 * Groups the membrane nailing settings as a list of per-edge items, and InitNew supplies a default
 * set. The default has two items, one per offset type, sharing the same offset, spacing and device
 * index; only the top-edge item is switched on.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class MembraneNailingConfig:UiGroupCaption
    {
        public List<MembraneNailingConfigItem> ConfigItems
        {
            get { return _configItems; }
            set
            {
               _configItems=value;
            }
        }
        private   List<MembraneNailingConfigItem> _configItems = new List<MembraneNailingConfigItem>();
        public static MembraneNailingConfig InitNew()
        {
            // The default spacing is exactly twice the edge offset: 0.0820209973 × 2 =
            // 0.1640419947.
            double distance = 0.0820209973;
            double spacing = 0.1640419947;

            // ConfigItems here is a collection initializer, so the items are added to the list the
            // field already holds rather than assigned through the setter.
            return new MembraneNailingConfig()
            {
                ConfigItems =
                {
                    new MembraneNailingConfigItem(MembraneNailingOffsetType.FromTopEdge_Nr1,true ,distance,spacing,10),
                    new MembraneNailingConfigItem(MembraneNailingOffsetType.VerticalEdge_Nr2,false,distance,spacing,10),
                }
            };
        }
    }
}
