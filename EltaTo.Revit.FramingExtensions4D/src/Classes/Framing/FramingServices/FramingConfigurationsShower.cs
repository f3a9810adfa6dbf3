/*
 * Opens the default framing configuration window for a document, but only when the configurations
 * repository holds at least one configuration; otherwise it shows a warning that includes the
 * configuration prefix. The beam cache is stored in the global settings before the window is
 * built. The window is then initialized with both caches and the document's frame host link info.
 * If that initialization closed the window through the missing-types report, the method stops
 * there. Otherwise the window gets its title, size, persisted settings, Revit owner and tracking,
 * and ApplyConfigurationManager shows it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using EltaTo.Revit.FramingExtensions4D.Forms;

using Autodesk.Revit.UI.Events;
using Ac.Mui;
using EltaTo.Common.UI;
using EltaTo.DataAnalytics.GoogleAnalytics;

using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using System.Windows.Forms;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

public class FramingConfigurationsShower
{
    #region Methods

    public Result OpenFramingConfigurationWindow(BeamTypesCahce beamCache,
        BeamTypesCahce globalDetails, Document doc)
    {
        try
        {
            if (WallPlusConfigRepository.GetConfigurationsRepository().Configurations.Any() is false)
            {
                MessageBoxUtilities.ShowMessage1(
                    string.Format(Localization.GetString("msgNoFramingConfigurations"), GLOBAL_PARAMETERS.CONF_PREFIX), MessageBoxIcon.Warning);

                return Result.Succeeded;
            }

            // Stored globally before the window is created and initialized, so it is in place for
            // everything that follows.
            GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;

            MainWindow? frame = new(GLOBAL_STATE.FRAME_HOST_TYPE);

            //Validation of the missing types
            FrameCongihurationMissingTypesValidator frameCongihurationMissingTypesValidator = new(frame, doc);

            FrameHostTypesMegaConfig? megaConfig =  FrameHostTypesMegaConfig.GetAllLinkInfo(doc);
                

            frame.InitFramingConfigurationWindow(doc, beamCache, globalDetails, megaConfig);

            // InitFramingConfigurationWindow can close the form through the missing-types report.
            // In that case the window is neither sized nor shown, and the outcome still counts as
            // success.
            if (frame.FromWasClosedByMissingTypesReport)
            {
                return  Result.Succeeded;
            }

            frame.SetTitle(Localization.GetString("globalCaptionDefaultFramingParameters"), null);

            // Starting size of 1020 by 750. Settings from FramingConfigurationWindowSettings.xml
            // are bound only after this.
            frame.Width = 1020;
            frame.Height = 750;

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(frame,"FramingConfigurationWindowSettings.xml");

            RevitOwnerWindowHandler.SetOwner(frame);
            
            // Track window open
            frame.AttachGATrakcingToWindow();

            //Applying configs
            new ApplyConfigurationManager(frame, new UIApplication(doc.Application)).Show();

            frame = null; //trying to disable memory leaks
            beamCache = null;
            globalDetails = null;
        }
        catch(Exception)
        {
            //Error that can't be handled
        }

        

        // Every return in this method gives Succeeded: the empty-repository warning, the
        // missing-types close, a normal show, and any caught exception.
        return Result.Succeeded;
    }

    #endregion Methods
}
