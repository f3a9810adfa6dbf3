/*
 * Holds the nailer marking settings as a list of items, one per marking layer, and InitNew builds
 * the defaults. Both default layers are enabled and get the same numeric arguments, 1121 and 0,
 * passed to the NailersMarkingConfigItem constructor.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class NailersMarkingConfig:UiGroupCaption
    {
        public List<NailersMarkingConfigItem> ConfigItems
        {
            get { return _configItems; }
            set
            {
               _configItems=value;
            }
        }
        private  List<NailersMarkingConfigItem> _configItems = new List<NailersMarkingConfigItem>();

        public static NailersMarkingConfig InitNew()
        {
            

            // The initializer adds to the list the field initializer created, so the result holds
            // exactly these two items.
            return new NailersMarkingConfig()
            {
                ConfigItems =
                {
                    new NailersMarkingConfigItem(MarkingLayerType.VerticalNailers_Nr1,true,1121,0),
                    new NailersMarkingConfigItem(MarkingLayerType.HorizontalNailers_Nr2,true,1121,0),
                }
            };
        }
    }
}
