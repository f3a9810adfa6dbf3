/*
 * Chooses the DataTemplate for a message box's content from the Tag string of a
 * SmartAssembliesMessageData. The tag is compared case-sensitively with the literal "2" and with
 * SmartAssemblyWindowTemplates member names produced by ToString. The SaveAsAssemblyConfiguration
 * tag maps to the RenameAssemblyConfiguration template.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class MessageBoxWPFTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// This is the fallback for any other item type and for a null or unmatched tag.
        /// </summary>
        public DataTemplate SecondaryAssemblyMessageHead { get; set; }
        public DataTemplate SecondaryAssemblyMessageHead2 { get; set; }
        public DataTemplate PrimaryAssemblyUpdateOrRecalculate { get; set; }
        public DataTemplate FramingCopyGroupReport { get; set; }
        public DataTemplate FramingDeleteGroupReport { get; set; }
        public DataTemplate RenameAssemblyConfiguration { get; set; }
        public DataTemplate Normal { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is SmartAssembliesMessageData)
            {
              // A null Tag matches none of the branches below and reaches the fallback.
              string? lTag =  (item as SmartAssembliesMessageData)?.Tag;
                if (lTag == "2")
                {
                    return SecondaryAssemblyMessageHead2;
                }
                else if (lTag == SmartAssemblyWindowTemplates.PrimaryAssemblyUpdateOrRecalculate.ToString())
                {
                    return PrimaryAssemblyUpdateOrRecalculate;
                }
                else if (lTag == SmartAssemblyWindowTemplates.FramingCopyGroupReport.ToString())
                {
                    return FramingCopyGroupReport;
                }
                else if (lTag == SmartAssemblyWindowTemplates.FramingDeleteGroupReport.ToString())
                {
                    return FramingDeleteGroupReport;
                }else if(lTag == SmartAssemblyWindowTemplates.SaveAsAssemblyConfiguration.ToString())
                {
                    return RenameAssemblyConfiguration;
                }else if(lTag== SmartAssemblyWindowTemplates.Normal.ToString())
                {
                    return Normal;
                }
            }
            return SecondaryAssemblyMessageHead;
        }
    }
}
