/*
 * Chooses the data template for an opening-settings tab from the runtime type of the tab's Data
 * and that object's IsOnlyOpeningsModification flag. The four candidate templates are supplied
 * through properties, and an item that is not a MouseMoveChangeImageTabBase, or whose Data is
 * neither offset type, gets null.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    public class OpeningSettingsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? PanelingOpeningDataTemplate { get; set; }
        public DataTemplate? SheathingOpeningDataTemplate { get; set; }
        public DataTemplate? ModifyPanelingOpeningDataTemplate { get; set; }
        public DataTemplate? ModifySheathingOpeningDataTemplate { get; set; }

        public override DataTemplate? SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate? dt = null;

            if (item is MouseMoveChangeImageTabBase tab)
            {
                switch (tab.Data)
                {
                    case SheathingAdditionalOpeningOffset s:

                        // The flag switches between the modify-only template and the full one; a
                        // template property left unset also yields null.
                        dt = s.IsOnlyOpeningsModification ? ModifySheathingOpeningDataTemplate : SheathingOpeningDataTemplate;
                        break;

                    case PanelingAdditionalOpeningOffset p:

                        dt = p.IsOnlyOpeningsModification ? ModifyPanelingOpeningDataTemplate : PanelingOpeningDataTemplate;
                        break;
                }
            }

            return dt;
        }
    }

}
