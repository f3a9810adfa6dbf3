/*
 * Collects missing-type entries in a shared static list and opens report windows over it. Callers
 * add entries through the two Log overloads, then obtain a window from GetForm or
 * GetFormOpeningConfigurations, or pass one to ShowReportFraming, which reloads it from the list
 * and shows it modally. Each Get method keeps at most one window in its own static field and
 * closes the previous one before building a replacement. Closing and Closed handlers clear that
 * field, and handlers on the owner close the window when the owner closes. Nothing here empties
 * LogItems, so entries from successive Log calls accumulate.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    public static class FramingMissingTypesErrorLoger
    {
        /// <summary>
        /// Shared by every report window built here; each Log call appends one entry with no
        /// duplicate check, and ShowReportFraming replaces the list with a copy sorted by Message.
        /// </summary>
        public static List<AssemblyErrorLogItemFraming> LogItems = new List<AssemblyErrorLogItemFraming>();
        /// <summary>
        /// Report opened by GetForm; form_Closing and WindowClosed set it back to null, so it is
        /// non-null only while such a window is open.
        /// </summary>
        private static FramingMissingTypesReport _singleton;
        /// <summary>
        /// Separate slot for the opening-configuration report, so that report and the one from
        /// GetForm can be open at the same time.
        /// </summary>
        private static FramingMissingTypesReport _singletonOpeningConfigurations;

        /// <summary>
        /// Reuses the supplied window: reloads its entries and refresh callback, and only brings it
        /// forward if it is already the active window. Otherwise it binds the window's settings to
        /// ReportWindowSettings.xml and shows it modally, which blocks until the window closes.
        /// </summary>
        public static void ShowReportFraming(
            Window owner,
            string configurationName,
            Action refresh,
            FramingMissingTypesReport form)
        {
            PrepareForReport();
            form.InitData(configurationName, LogItems);
            form.Refresh = refresh;

            if (form.IsActive)
            {
                form.Activate();
                return;
            }

            EltaTo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
                form,
                "ReportWindowSettings.xml",
                true,
                true);
            LogItems = LogItems.OrderBy(x => x.Message).ToList();
            if (owner != null)
            {
                // Removing before adding keeps a single OwnerClosed handler on the owner, however
                // many times this runs.
                owner.Closed -= OwnerClosed;
                owner.Closed += OwnerClosed;
            }

            form.ShowDialog();
        }

        /// <summary>
        /// Builds a new report grouped by LocationOnForm over the shared LogItems, closing the
        /// report from an earlier call first; a null or blank title falls back to the localized
        /// default caption.
        /// </summary>
        public static FramingMissingTypesReport GetForm(
            string configurationName,
            Window owner,
            bool isDetails = false,
            string title = null)
        {
            if (string.IsNullOrWhiteSpace(title))
            {
                title = Ac.Mui.Localization.GetString(
                    "captionFramingConfigurationMissingTypesReport",
                    "Framing Configuration Missing Types Report");
            }

            if (_singleton == null)
            {
                _singleton = new FramingMissingTypesReport(
                    LogItems,
                    configurationName,
                    groupingHeader: "LocationOnForm",
                    isDetails: isDetails) { Title = title };
            }
            else
            {
                // Close raises Closing, whose handler sets _singleton to null before the new
                // window is assigned below.
                _singleton.Close();
                _singleton = new FramingMissingTypesReport(
                    LogItems,
                    configurationName,
                    groupingHeader: "LocationOnForm",
                    isDetails: isDetails) { Title = title };
            }

            if (_singleton != null)
            {
                _singleton.Closing -= form_Closing;
                _singleton.Closing += form_Closing;

                _singleton.Closed += WindowClosed;
                _singleton.Closed += WindowClosed;
                if (owner != null)
                {
                    owner.Closed -= OwnerClosed;
                    owner.Closed += OwnerClosed;
                }
            }

            return _singleton;
        }

        public static void CloseForm()
        {
            _singleton?.Close();
        }

        public static void CloseFormOpeningConfigurations()
        {
            _singletonOpeningConfigurations?.Close();
        }

        /// <summary>
        /// Works like GetForm but always uses the default caption and has isDetails off. When owner
        /// is a MainWindow, its OpeningConfData and StudBlock go to the report, which makes the
        /// fix-in-all-opening-configurations button visible. For any other owner both are null and
        /// the button stays hidden.
        /// </summary>
        public static FramingMissingTypesReport GetFormOpeningConfigurations(
            string configurationName,
            Window owner)
        {
            var title = Ac.Mui.Localization.GetString(
                    "captionFramingConfigurationMissingTypesReport",
                    "Framing Configuration Missing Types Report");

            if (_singletonOpeningConfigurations == null)
            {
                _singletonOpeningConfigurations = new FramingMissingTypesReport(
                    LogItems,
                    configurationName,
                    groupingHeader: "LocationOnForm",
                    isDetails: false,
                    openingConfData: (owner as MainWindow)?.OpeningConfData,
                    studBlock: (owner as MainWindow)?.StudBlock);
                _singletonOpeningConfigurations.Title = title;
            }
            else
            {
                _singletonOpeningConfigurations.Close();
                _singletonOpeningConfigurations = new FramingMissingTypesReport(
                    LogItems,
                    configurationName,
                    groupingHeader: "LocationOnForm",
                    isDetails: false,
                    openingConfData: (owner as MainWindow)?.OpeningConfData,
                    studBlock: (owner as MainWindow)?.StudBlock);
                _singletonOpeningConfigurations.Title = title;
            }

            if (_singletonOpeningConfigurations != null)
            {
                // Replaces the caption label text so the window reads as an opening-configuration
                // report.
                _singletonOpeningConfigurations.labelFramingConfiguration.Text = "Opening Configuration - ";
                _singletonOpeningConfigurations.Closing -= form_ClosingOpenings;
                _singletonOpeningConfigurations.Closing += form_ClosingOpenings;

                _singletonOpeningConfigurations.Closed += WindowClosedOpenings;
                _singletonOpeningConfigurations.Closed += WindowClosedOpenings;
                if (owner != null)
                {
                    owner.Closed -= OwnerClosedOpenings;
                    owner.Closed += OwnerClosedOpenings;
                }
            }

            return _singletonOpeningConfigurations;
        }

        /// <summary>
        /// Clears the field as soon as closing starts, so a GetForm call made during or after the
        /// close builds a fresh window.
        /// </summary>
        public static void form_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                _singleton = null;
            }
            catch
            {
            }
        }

        public static void form_ClosingOpenings(object sender, CancelEventArgs e)
        {
            try
            {
                _singletonOpeningConfigurations = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the GetForm report when its owner window closes; any exception from Close is
        /// swallowed.
        /// </summary>
        public static void OwnerClosed(object sender, EventArgs e)
        {
            try
            {
                if (_singleton != null)
                {
                    _singleton.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void OwnerClosedOpenings(object sender, EventArgs e)
        {
            try
            {
                if (_singletonOpeningConfigurations != null)
                {
                    _singletonOpeningConfigurations.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the field again once the window has closed.
        /// </summary>
        public static void WindowClosed(object sender, EventArgs e)
        {
            try
            {
                _singleton = null;
            }
            catch
            {
            }
        }

        public static void WindowClosedOpenings(object sender, EventArgs e)
        {
            try
            {
                _singletonOpeningConfigurations = null;
            }
            catch
            {
            }
        }

        private static void PrepareForReport()
        {
        }

        /// <summary>
        /// Appends one entry for a CommonTypeInfoBase record; ConfigurationPath and LocationOnForm
        /// stay empty, and any exception is swallowed so the caller keeps running.
        /// </summary>
        public static void Log(
            CommonTypeInfoBase typeOfLogItem,
            string framingUid,
            string subMessage)
        {
            try
            {
                var item = new AssemblyErrorLogItemFraming
                {
                    Message = subMessage,
                    TypeInfo = typeOfLogItem,
                    FramingUid = framingUid
                };
                LogItems.Add(item);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends one entry for a SerializedType record together with its configuration path and
        /// form location; the location is the report's default grouping key.
        /// </summary>
        public static void Log(
            SerializedType typeOfLogItem,
            string framingUid,
            string subMessage,
            string configurationPath = "",
            string locationOnForm = "")
        {
            try
            {
                var item = new AssemblyErrorLogItemFraming
                {
                    Message = subMessage,
                    TypeInfo2 = typeOfLogItem,
                    FramingUid = framingUid,
                    ConfigurationPath = configurationPath,
                    LocationOnForm = locationOnForm
                };
                LogItems.Add(item);
            }
            catch (Exception)
            {
            }
        }
    }
}
