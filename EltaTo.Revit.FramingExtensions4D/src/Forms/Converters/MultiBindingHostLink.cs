/*
 * Builds the layer-type choices shown for one host object layer: the first bound value is the full
 * EnumerationMember array, the optional second the layer's HostObjectLayerConfigVM. Convert
 * renames the INVALID entry to "None" and drops globally disabled types. Given a layer, it then
 * keeps the types that fit the layer's core or non-core position and those visible in the cached
 * configuration filter. If the layer's current type was filtered out, a "Not found" entry is added
 * so the current value still appears. Any failure returns the unfiltered first value.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiBindingHostLink : MarkupExtension, IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The list is a new copy, so RemoveAll leaves the bound array intact, though
                // renaming INVALID below changes the shared member objects.
                List<EnumerationMember> members = (values[0] as EnumerationMember[]).ToList();
                SetNoneStringFornInvalidConfigurations(members);
                var disabled = GLOBAL_SETTINGS.GetDisabledLayerTypes();
                members.RemoveAll(x => disabled.Contains((FrameLayerType)x.Value));

                if (values.Count() > 1 && values[1] is HostObjectLayerConfigVM)
                {
                    HostObjectLayerConfigVM hVm = values[1] as HostObjectLayerConfigVM;

                    if (hVm.IsInCoreBoundary)
                    {
                        members.RemoveAll(x => !IsAllowedInCoreLayer((FrameLayerType)x.Value));
                    }
                    else
                    {
                        // Outside the core, Frame and WoodLog are dropped unless the layer's
                        // function is Structure.
                        members.RemoveAll(x => IsDisallowedInNonCore((FrameLayerType)x.Value, hVm));
                    }

                    var fc = FrameConfigurationsFilterProvider.GetCached();
                    if (fc != null)
                    {
                        members.RemoveAll(x => !fc.IsVisible((FrameLayerType)x.Value));
                    }

                    // Example: a layer set to a disabled type ends with its own Not found entry,
                    // keeping its stored value in the list.
                    if (members.All(x => (FrameLayerType)x.Value != hVm.FramingLayerType))
                    {
                        members.Add(new EnumerationMember()
                        {
                            Description = "-- Not found - " + EnumHellper.GetDescription(hVm.FramingLayerType) + " --",
                            Value = hVm.FramingLayerType
                        });
                    }
                }
                return members.ToArray();
            }
            catch
            {
            }

            return values[0];

        }

        /// <summary>
        /// INVALID stays allowed so the None choice remains available inside the core.
        /// </summary>
        public bool IsAllowedInCoreLayer(FrameLayerType flt)
        {
            return flt == FrameLayerType.INVALID
                || flt == FrameLayerType.Frame
                || flt == FrameLayerType.WoodLog
                || flt.IsHorizontalOrVerticalNailer()
                || flt.IsSecondaryFrame()
                || flt.IsSheathing()
                || flt.IsSiding();
        }

        public bool IsDisallowedInNonCore(FrameLayerType flt, HostObjectLayerConfigVM layer)
        {
            bool isDisallowed = flt == FrameLayerType.Frame || flt == FrameLayerType.WoodLog;
            // A Structure layer overrides the rule, so Frame and WoodLog are allowed there; a null
            // layer or missing layer info falls back to the plain rule.
            if (layer != null) 
            {
                if (layer.TmpLayerInfo?.Layer?.Function == Autodesk.Revit.DB.MaterialFunctionAssignment.Structure) 
                {
                    return false;
                }
            }
            return isDisallowed;
        }

        private static void SetNoneStringFornInvalidConfigurations(List<EnumerationMember> members)
        {
            try
            {
                foreach (var item in members)
                {
                    if ((FrameLayerType)item.Value == FrameLayerType.INVALID)
                    {
                        item.Description = "None";
                    }
                }
            }
            catch
            {
            }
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
