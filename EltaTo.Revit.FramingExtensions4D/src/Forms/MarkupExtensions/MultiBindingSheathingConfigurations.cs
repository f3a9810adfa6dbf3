/*
 * Multi-value converter that builds the caption list for a frame layer's configuration picker. It
 * expects values 0 to 3 to be the sheathing configurations, the other configurations, the layer
 * type and the layer's view model. It picks one list by layer type and prepends a None entry. It
 * then adds a placeholder for a linked configuration that is missing from the list and returns the
 * display names.
 */
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public class MultiBindingSheathingConfigurations : MarkupExtension, IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var type = (FrameLayerType) values[2];
                List<FrameConfigurationBase>  useableConfigurations = new List <FrameConfigurationBase> ();
                if (FrameLayerTypeUtils.IsSheathing(type))
                {
                    // The source list is copied with ToList so inserting None leaves the bound
                    // collection unchanged; if the value is not a List of FrameConfigurationBase
                    // the result stays empty, without a None entry.
                    var list = values[0] as List<FrameConfigurationBase>;
                    if (list != null)
                    {
                         useableConfigurations = list.ToList();
                        useableConfigurations.Insert(0, FrameConfigurationBase.GetNone());

                    }
                }
                else
                {
                    var list = values[1] as List<FrameConfigurationBase>;
                    if (list != null)
                    {
                         useableConfigurations = list.ToList();
                        useableConfigurations.Insert(0, FrameConfigurationBase.GetNone());

                    }
                }

                //If there is not sheathing configuration available, but there is one that the host is linked to. I want to add it to the list so it can be selected.
                try
                {
                    // Kept in its own try so a missing or wrong fourth value only skips the
                    // placeholder instead of discarding the list built above.
                    HostObjectLayerConfigVM layerInfo= values[3] as HostObjectLayerConfigVM;

                    if (layerInfo != null && string.IsNullOrWhiteSpace(layerInfo.SheathingConfigurationGUID) == false &&
                             layerInfo.SheathingConfigurationGUID != "-1" &&  useableConfigurations.All(c => c.Name != layerInfo.SheathingConfigurationName))
                    {
                      
                        // The last argument formats with the localized Not Found title first, e.g.
                        // a linked name 'Wall OSB' gives '-- Not Found - Wall OSB --'.
                        useableConfigurations.Add(new FrameConfigurationBase(layerInfo.SheathingConfigurationName, "invalidGuid", ConfigurationType.Wood, 1, string.Format("-- {1} - {0} --" , layerInfo.SheathingConfigurationName, Ac.Mui.Localization.GetString("titleNotFound","Not Found"))));
                    }
                }
                catch { }

                return useableConfigurations.Select(x => x.DisplayName).ToList();

            }
            catch
            {
                //ignore
            }


            // Reached when values[2] is not a FrameLayerType or fewer than three values arrive;
            // this returns the raw first value, not a list of strings.
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        
    }
}
