/*
 * Rebuilds assembly detail views in one batch. The given assemblies are grouped by type name, each
 * group gets a main assembly chosen by its owning views, and the other instances of that type go
 * along as secondaries. For each group the dimension and workshop configurations are resolved, the
 * main assembly's instance configuration taking precedence. A
 * SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager then regenerates the views, and once all
 * groups are done, sheet templates are applied to each main assembly's views. The configuration
 * repository and the on-disk dimension configurations are loaded at most once per updater and
 * shared across groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementExtentions.Common;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Base;
using GongSolutions.Wpf.DragDrop;
using HelixToolkit.Wpf;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies
{
    public class DetailViewBatchUpdater
    {
        private Document _doc;
        private AssemblyViewConfigRepository _configRepository = null;
        private List<SmartAssembliesSettingsVM> _dimensionConfigsFromDisk = null;

        public DetailViewBatchUpdater(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Loaded only on first use, because groups whose instance configuration already carries a
        /// workshop configuration never read it.
        /// </summary>
        private AssemblyViewConfigRepository ConfigRepository
        {
            get
            {
                if (_configRepository == null)
                {
                    _configRepository = AssemblyViewConfigRepository.GetRepository(_doc);
                }
                return _configRepository;
            }
        }

        /// <summary>
        /// Fallback dimension configurations, read at most once per updater; the setter lets a
        /// caller supply or reset the cached list.
        /// </summary>
        private List<SmartAssembliesSettingsVM> DimensionConfigsFromDisk
        {
            get
            {
                if (_dimensionConfigsFromDisk == null)
                {
                    _dimensionConfigsFromDisk = SmartAssembliesCache.GetAllDimensioningConfigsFull(_doc);
                }
                return _dimensionConfigsFromDisk;
            }
            set { _dimensionConfigsFromDisk = value; }
        }

        /// <summary>
        /// Returns Cancelled when the user stops the run, Failed when grouping or a sheet template
        /// throws, and otherwise Succeeded, even if some groups failed and were skipped.
        /// </summary>
        public Result CreateUpdateDetailViews(List<AssemblyInstance> selectedAssemblies, Transaction tr,
            bool allAssembliesInProjectIsSelected)
        {
            Result result = Result.Succeeded;
            try
            {
                Progress.Show(FramingLocalizationUtils.GetString("messageUpatingViews"), true, false);
                Progress.ShowCancelButton();
                List<MainAssemblyAndSecondariesWithMainConfig> mainAssemblies =
                    new List<MainAssemblyAndSecondariesWithMainConfig>();
                // When the whole project is selected, the input already holds every instance, so
                // grouping it is enough. Otherwise each group is widened to all instances of its
                // first assembly's type, so instances left out of the selection are updated too.
                if (allAssembliesInProjectIsSelected)
                {
                    mainAssemblies = selectedAssemblies.GroupBy(
                            x => x.AssemblyTypeName)
                        .Select(sameType =>
                            new MainAssemblyAndSecondariesWithMainConfig(
                                FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(
                                    sameType.ToList()), sameType.ToList()))
                        .ToList();
                }
                else
                {
                    foreach (var sameTypeAssemblies in
                             selectedAssemblies.GroupBy(x => x.AssemblyTypeName))
                    {
                        List<AssemblyInstance> allInstancesOfSameType =
                            FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(
                                sameTypeAssemblies.FirstOrDefault());
                        mainAssemblies.Add(
                            new MainAssemblyAndSecondariesWithMainConfig(
                                FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(
                                    allInstancesOfSameType), allInstancesOfSameType.ToList()));
                    }
                }

                // Groups with no main assembly are dropped, and each main is taken out of its own
                // secondary list so it is updated and counted once.
                mainAssemblies.RemoveAll(x => x.MainAssemblie == null);
                mainAssemblies.ForEach(x => x.AllAssembliesOfMainType.RemoveAll(y => y.Id == x.MainAssemblie.Id));
                // The progress total counts each main plus its secondaries. Two groups of one main
                // and three secondaries give 2 + 6 = 8, and while the first group runs the status
                // shows 4 of 8.
                int totalCounter = mainAssemblies.Count + mainAssemblies.Sum(x => x.AllAssembliesOfMainType.Count);
                int counter = 0;
                foreach (MainAssemblyAndSecondariesWithMainConfig main in mainAssemblies)
                {
                    // A failure inside one group is swallowed so the loop moves on to the next
                    // group, and that group's cancel check is skipped as well.
                    try
                    {
                        counter += main.AllAssembliesOfMainType.Count + 1;
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString(
                                "messageUpdatingMultipleSectionViews"),
                            counter, totalCounter));
                        AssemblyViewInstanceConfig instanceConfig =
                            AssemblyInfo.GetInstanceConfiguration(main.MainAssemblie);
                        List<SmartAssembliesSettingsVM> dimensionConfigs = null;
                        // The main assembly's own dimension configurations take precedence; the
                        // cached disk configurations are used only when it has no instance
                        // configuration.
                        if (instanceConfig != null)
                        {
                            dimensionConfigs = instanceConfig.DimensionConfigurations;
                        }
                        else
                        {
                            dimensionConfigs = DimensionConfigsFromDisk;
                        }

                        DefaultWorkShopmanager mainAssemblyConfig = null;
                        if (instanceConfig != null && instanceConfig.Configuration != null)
                        {
                            mainAssemblyConfig = instanceConfig.Configuration;
                        }
                        else
                        {
                            // Without a workshop configuration on the instance, it is looked up in
                            // the repository by the name stored in the assembly info. If neither
                            // source yields one, view creation is skipped for this group.
                            mainAssemblyConfig = GetAssemblyConfigurationFromRepository(main.MainAssemblie);
                        }

                        if (mainAssemblyConfig != null)
                        {
                            // Stored on the group so the sheet-template pass below uses the same
                            // configuration that built its views.
                            main.MainAssemblyConfig = mainAssemblyConfig;
                            // tr is only handed to the dimension callback; nothing here starts or
                            // commits it.
                            SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager multiAssemblyManager = new
                                SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(
                                    new UIDocument(main.MainAssemblie.Document), main, mainAssemblyConfig,
                                    SmartAssembliesAssemblyManager.GenerateCreateDimensionsCallBack(
                                        dimensionConfigs, tr, main.MainAssemblie.Document));
                            multiAssemblyManager.Update();
                        }

                        // Cancellation is polled between groups, so a group that has started runs
                        // to its end first.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                    catch
                    {
                    }
                }

                // Sheet templates are applied in a separate pass after every group's views exist.
                // A group whose configuration could not be resolved reaches this pass with
                // MainAssemblyConfig still null.
                foreach (MainAssemblyAndSecondariesWithMainConfig main in mainAssemblies)
                {
                    UpdateAssembly.ApplySheetTemplate(main.MainAssemblie,
                        CollectorUtils.GetAllAssemblyViews(main.MainAssemblie),
                        main.MainAssemblyConfig);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }
            }
            catch
            {
                result = Result.Failed;
            }
            finally
            {
                // Closes the progress window on every exit path, including the cancelled returns.
                Progress.Hide(true);
            }


            return result;
        }

        /// <summary>
        /// Looks up a workshop configuration by the configuration name stored in the assembly's
        /// info. Returns null when that name is blank or when any step throws.
        /// </summary>
        public DefaultWorkShopmanager GetAssemblyConfigurationFromRepository(AssemblyInstance assembly)
        {
            try
            {
                AssemblyInfo info = AssemblyInfo.Get(assembly);
                if (!string.IsNullOrWhiteSpace(info.ConfigurationName))
                {
                    return ConfigRepository.GetConfiguration(info.ConfigurationName);
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
