/*
 * Reports missing family types for the configuration the configuration window shows, and offers to
 * load or build them. The constructor hooks the framing and opening change callbacks into the
 * window. Each change, and a details change when it is called directly, goes through Validate with
 * a check that recomputes the configuration's validity. Validate narrows the shared missing-types
 * log to this configuration and drops entries already fixed by a user choice. It then either marks
 * the configuration valid or shows the report with the load and build buttons wired; either button
 * fixes the listed items and closes the reports, the window and the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation
{
    /// <summary>
    /// Shows the missing-types report whenever the configuration window shows a framing, opening
    /// or details configuration whose types are not all in the project, and lets the user load or
    /// build them; the window then closes, as does its parent when one is given.
    /// </summary>
    public class FrameCongihurationMissingTypesValidator
    {
        private readonly MainWindow _form;
        private readonly Document _doc;
        /// <summary>
        /// Optional; run last, after a load or build has closed the window.
        /// </summary>
        private readonly WeakAction _closeParentForm;
        /// <summary>
        /// Created on the first load click, so the global transaction is read at that moment and
        /// not when the validator is built.
        /// </summary>
        private readonly Lazy<LoadMissingTypesFromLibraryService> _familyLoader;
        private readonly BuildMissingTypesService _typesBuilder;
        /// <summary>
        /// The unfixed entries of the last report shown; both buttons act on this list.
        /// </summary>
        private List<AssemblyErrorLogItemFraming> _currentConfigurationLogItems = new List<AssemblyErrorLogItemFraming>();

        public FrameCongihurationMissingTypesValidator(MainWindow form, Document doc, WeakAction closeParentForm = null)
        {
            _form = form;
            _doc = doc;
            _closeParentForm = closeParentForm;
            _familyLoader = new Lazy<LoadMissingTypesFromLibraryService>(
                () => new LoadMissingTypesFromLibraryService(doc, GlobalTransaction.Transaction));
            _typesBuilder = new BuildMissingTypesService(doc);
            // From here on, the window calls these two methods whenever it shows another framing
            // or opening configuration.
            form.ConfigurationChanged = ConfigurationChanged;
            form.OpenningConfigurationChanged = OpeningConfigurationChanged;
        }

        public void ConfigurationChanged(FrameConfigurationInfo config)
        {
            // The check sets IsValid from whether all types are found in the document, the global
            // beam cache and the document's material class types.
            Validate(config, false, () => config.IsValid = config.IsAllTypesValid(_doc,
                GLOBAL_SETTINGS.GlobalBeamsCache, DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false)));
        }

        public void OpeningConfigurationChanged(IXmlConfigurationBase config, FrameConfigurationData confData)
        {
            Validate(config, true, () =>
            {
                // Only opening frame configurations are rechecked; any other kind keeps its
                // current flag.
                if (config is DefaultOpeningFrameInfo opening)
                {
                    config.IsValid = opening.IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                        GLOBAL_SETTINGS.GlobalBeamsCache, out _);
                }
            });
        }

        public void DetailsConfigurationChanged(FrameDetailsConfiguration config)
        {
            Validate(config, false, () => config.IsValid = FrameDetailsConfigurationUtils.IsAllTypesValid(config,
                DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false)));
        }

        /// <summary>
        /// Shows the report of the configuration's missing types that the user has not fixed yet;
        /// when all are fixed the configuration becomes valid and its log items are dropped.
        /// </summary>
        private void Validate(IXmlConfigurationBase config, bool isOpening, Action revalidate)
        {
            try
            {
                // A missing or valid configuration has nothing to report, so any open report of
                // this kind is closed.
                if (config == null || config.IsValid)
                {
                    CloseReport(isOpening);
                    return;
                }

                var currentConfigurationLogItems = FramingMissingTypesErrorLoger.LogItems
                    .Where(x => x != null && x.FramingUid == config.GUID).ToList();
                // rc counts the entries before the fixed ones are dropped. With three entries all
                // fixed by a user choice, the count falls to 0 and rc is 3, so the configuration
                // is marked valid and the message shows; with none logged it closes silently.
                int rc = currentConfigurationLogItems.Count;
                // An entry counts as fixed when either of its two type infos holds a user
                // selection.
                currentConfigurationLogItems.RemoveAll(x => x.TypeInfo?.FixedByUserSelection != null);
                currentConfigurationLogItems.RemoveAll(x => x.TypeInfo2?.FixedByUserSelection != null);
                if (currentConfigurationLogItems.Count == 0)
                {
                    CloseReport(isOpening);
                    config.IsValid = true;
                    // Clears this configuration's entries from the full log, skipping null
                    // entries.
                    FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                    if (rc > 0)
                        MessageBoxUtilities.ShowMessage1("All missing types fixed.", MessageBoxIcon.Warning, true, false);
                    return;
                }

                // The shared log holds only this configuration's items while its report is built
                // and shown.
                var stored = FramingMissingTypesErrorLoger.LogItems;
                FramingMissingTypesErrorLoger.LogItems = currentConfigurationLogItems;
                _currentConfigurationLogItems = currentConfigurationLogItems;
                var form = isOpening
                    ? FramingMissingTypesErrorLoger.GetFormOpeningConfigurations(config.ConfigurationName, _form)
                    : FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form, config is FrameDetailsConfiguration, null);
                // Unsubscribing first keeps a single handler per button when the same form comes
                // back.
                form.buttonLoadFamilies.Click -= ButtonLoadFamiliesOnClick;
                form.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                form.buttonBuildTypes.Click -= ButtonBuildTypesOnClick;
                form.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                // The callback drops this configuration's entries from the current log and reruns
                // the caller's check. The second Validate then closes the report, or shows again
                // whatever is still logged for the configuration.
                FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () =>
                {
                    FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == config.GUID);
                    revalidate();
                    Validate(config, isOpening, revalidate);
                }, form);
                // The full log is put back once the report call returns.
                FramingMissingTypesErrorLoger.LogItems = stored;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The opening report and the framing report are separate windows, so the flag picks which
        /// one to close.
        /// </summary>
        private static void CloseReport(bool isOpening)
        {
            if (isOpening)
                FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
            else
                FramingMissingTypesErrorLoger.CloseForm();
        }

        private void ButtonLoadFamiliesOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loads families for the entries of the last report shown.
                _familyLoader.Value.Load(_currentConfigurationLogItems);
                CloseAfterFix();
            }
            catch
            {
                // ignored
            }
        }

        private void ButtonBuildTypesOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                _typesBuilder.Build(_currentConfigurationLogItems);
                CloseAfterFix();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Types were loaded or built, so the window is closed to be opened again on them.
        /// </summary>
        private void CloseAfterFix()
        {
            // Both kinds of report are closed, since either may be open.
            FramingMissingTypesErrorLoger.CloseForm();
            FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
            _form.Close();
            _closeParentForm?.Execute();
        }
    }
}
