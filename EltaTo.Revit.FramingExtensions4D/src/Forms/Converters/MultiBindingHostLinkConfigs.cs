/*
 * Produces the display names of frame configurations a host layer may use, from the bound list of
 * all configurations (first value), the layer's FrameLayerType (second) and its
 * HostObjectLayerConfigVM (third). Without smart walls, the list is narrowed by layer type and by
 * the material of the active tool, and a "Not Found" entry is appended for a stored configuration
 * no longer present. With smart walls, a None entry is ensured first and smart-wall configurations
 * must match the layer thickness.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiBindingHostLinkConfigs : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<FrameConfigurationBase> allowed = values[0] as List<FrameConfigurationBase>;
            try
            {
                if (!GLOBAL_STATE.SMART_WALLS)
                {
                    var flt = (FrameLayerType)values[1];
                    // values[1] must unbox as FrameLayerType; anything else throws to the outer
                    // catch and the fallback.
                    allowed = ConfigurationTypeToFrameLayerTypeMapper.GetAllowed(allowed, flt);

                    if (GLOBAL_STATE.IsConcreteTool())
                    {
                        // Configurations of type NONE survive every tool filter, so the empty
                        // choice is kept.
                        allowed = allowed.Where(x => x.StrMaterialType == StructuralMaterialType.PrecastConcrete || x.Ct == ConfigurationType.NONE).ToList();
                    }
                    else if (GLOBAL_STATE.IsSteelTool())
                    {
                        allowed = allowed.Where(x => x.StrMaterialType == StructuralMaterialType.Steel || x.Ct == ConfigurationType.NONE).ToList();
                    }
                    else if (GLOBAL_STATE.IsWoodTool())
                    {
                        allowed = allowed.Where(x => x.StrMaterialType == StructuralMaterialType.Wood || x.Ct == ConfigurationType.NONE).ToList();
                    }

                    try
                    {
                        var layerInfo = values[2] as HostObjectLayerConfigVM;
                        // A blank or "-1" GUID counts as no stored configuration, so no Not Found
                        // entry is made for it.
                        if (   layerInfo != null
                            && !string.IsNullOrWhiteSpace(layerInfo.ConfigurationGUID) 
                            && layerInfo.ConfigurationGUID != "-1" 
                            && allowed.All(c => c.Name != layerInfo.ConfigurationName))
                        {
                            // Errors in this step are swallowed so the list filtered above is
                            // still returned.
                            allowed.Add(new FrameConfigurationBase(layerInfo.ConfigurationName, "invalidGuid", ConfigurationType.Wood, 1, $"-- {Localization.GetString("titleNotFound", "Not Found")} - {layerInfo.ConfigurationName} --"));
                        }
                    }
                    catch
                    {
                    }


                    return allowed.Select(x => x.DisplayName);
                }

                // Insert works on the bound list itself, so the None entry is added to the source
                // once and found by name on later calls.
                if (!allowed.Any(x => x.Name == EnumHellper.GetDescription(ConfigurationType.NONE)))
                {
                    allowed.Insert(0, FrameConfigurationBase.GetNone());
                }

                if (values.Length > 2)
                {
                    var layerInfo = values[2] as HostObjectLayerConfigVM;
                    if (layerInfo != null)
                    {
                        // Copying first keeps the removal below from changing the bound list.
                        allowed = allowed.ToList();
                        // Smart-wall configurations stay only when their thickness is within
                        // 0.0001 of the layer's; e.g. 0.5 against 0.50005 is kept, 0.5 against
                        // 0.501 is dropped. Other configurations are unaffected.
                        allowed.RemoveAll(x => x is FrameConfigurationBaseSmartWalls &&
                                               !(Math.Abs((x as FrameConfigurationBaseSmartWalls).ThicknessApi - layerInfo.ThickensApi) < 0.0001));
                    }
                }

                return allowed.Select(x => x.DisplayName).ToList();
            }
            catch
            {
            }

            // Fallback is a list holding at most the first name. It is empty if allowed is null.
            if (allowed == null)
                return new List<string>();
            return allowed.Take(1).Select(x => x.DisplayName).ToList();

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
