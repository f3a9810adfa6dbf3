/*
 * Regenerates detail views for one main assembly and the other instances of its assembly type. The
 * grouping is either built from a single assembly, by looking up all instances of its type and
 * picking the main by owning views, or passed in ready made. Update always processes the main
 * first with a shared DetailViewMakeshiftAssemblyUpdaterSA. Then, depending on the workshop
 * configuration, it either deletes the secondaries' views or updates each secondary in turn. A
 * Cancelled result from the updater stops the run, and the dimension callback is passed unchanged
 * to every updater created.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementExtentions.Common;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager
    {
        private readonly UIDocument _uiDoc;
        private AssemblyInstance _assembly;
        private DefaultWorkShopmanager _workshopConfiguration;
        public int CurrentProgressCounter = 0;
        public int TotalProgressCounter = 0;
        private MainAssemblyBase _mainAndSecondaryAssemblies;
        private System.Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool>
            _createDimensionsCallBack;

        /// <summary>
        /// Order matters: _uiDoc and _assembly must be set before InitMainAndSecondaryAssemblies,
        /// which reads both.
        /// </summary>
        public SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(UIDocument uiDoc, AssemblyInstance assembly,
            DefaultWorkShopmanager workshopConfiguration,
            System.Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool>
                createDimensionsCallBack)
        {
            _uiDoc = uiDoc;
            _assembly = assembly;
            _workshopConfiguration = workshopConfiguration;
            _mainAndSecondaryAssemblies = InitMainAndSecondaryAssemblies();
            _createDimensionsCallBack = createDimensionsCallBack;
        }

        /// <summary>
        /// Takes the grouping as given, such as a group from the batch updater, and leaves
        /// _assembly unset; Update only uses the grouping.
        /// </summary>
        public SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(UIDocument uiDoc,
            MainAssemblyBase mainAndSecondaryAssemblies, DefaultWorkShopmanager workshopConfiguration,
            System.Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool>
                createDimensionsCallBack)
        {
            _uiDoc = uiDoc;
            _workshopConfiguration = workshopConfiguration;
            _mainAndSecondaryAssemblies = mainAndSecondaryAssemblies;
            _createDimensionsCallBack = createDimensionsCallBack;
        }

        /// <summary>
        /// When no instance is chosen by owning views, the first instance of the type becomes the
        /// main, and the main is then removed from the secondary list. With no instances at all,
        /// the main stays null.
        /// </summary>
        private MainAssemblyBase InitMainAndSecondaryAssemblies()
        {
            List<AssemblyInstance> allAssembliesOfSameType =
                FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfType(_uiDoc.Document,
                    _assembly.AssemblyTypeName);
            AssemblyInstance mainAssemblie =
                FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(allAssembliesOfSameType);
            if (mainAssemblie == null && allAssembliesOfSameType.Any())
            {
                mainAssemblie = allAssembliesOfSameType[0];
            }

            if (mainAssemblie != null)
            {
                allAssembliesOfSameType.RemoveAll(x => x.Id == mainAssemblie.Id);
            }

            return new MainAssemblyBase(mainAssemblie, allAssembliesOfSameType);
        }

        /// <summary>
        /// Skips all view work when the configuration defers detail views to a separate command.
        /// </summary>
        public void Create()
        {
            if (!_workshopConfiguration.AssemblyViewsConfig.CreateDetailViewsLaterWithOtherCommand)
            {
                Update();
            }
        }

        public void Update()
        {
            // The view-to-element link is set on the updater before each UpdateVirtualAssemblies
            // call, because one updater instance is reused for the main and for every secondary.
            AssemblyInstance assembly = GetMainAssemblyAndItFrames();
            DetailViewMakeshiftAssemblyUpdaterSA updater =
                new DetailViewMakeshiftAssemblyUpdaterSA(_workshopConfiguration, _uiDoc, _createDimensionsCallBack);
            updater.SetMainElementForLinkBetweenViewAndElement(assembly);
            Autodesk.Revit.UI.Result result = updater.UpdateVirtualAssemblies(new List<AssemblyInstance>
            {
                assembly
            });
            if (result == Autodesk.Revit.UI.Result.Cancelled)
            {
                return;
            }

            // In primary-only mode secondaries keep no views of their own, so every view hosted by
            // each secondary is deleted.
            if (CreateUpdateViewsOnlyForPrimaryAssembly())
            {
                foreach (AssemblyInstance assemblyInstance in _mainAndSecondaryAssemblies.AllAssembliesOfMainType)
                {
                    DocumentUtils.DeleteElements(updater.GetAllViewsOfHost(assemblyInstance, true), _uiDoc.Document);
                }
            }
            else
            {
                foreach (AssemblyInstance assemblyInstance in _mainAndSecondaryAssemblies.AllAssembliesOfMainType)
                {
                    updater.SetMainElementForLinkBetweenViewAndElement(assemblyInstance);
                    Autodesk.Revit.UI.Result resultSec = updater.UpdateVirtualAssemblies(new List<AssemblyInstance>
                    {
                        assemblyInstance
                    });
                    if (resultSec == Autodesk.Revit.UI.Result.Cancelled)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Updates only the given assemblies, without touching the main. In primary-only mode it
        /// does nothing, not even deleting views, and any exception is swallowed.
        /// </summary>
        public void UpdateSecondaryOnly(List<AssemblyInstance> secondary)
        {
            try
            {
                if (!CreateUpdateViewsOnlyForPrimaryAssembly())
                {
                    DetailViewMakeshiftAssemblyUpdaterSA updater =
                        new DetailViewMakeshiftAssemblyUpdaterSA(_workshopConfiguration, _uiDoc,
                            _createDimensionsCallBack);
                    foreach (AssemblyInstance assemblyInstance in secondary)
                    {
                        updater.SetMainElementForLinkBetweenViewAndElement(assemblyInstance);
                        Autodesk.Revit.UI.Result resultSec = updater.UpdateVirtualAssemblies(new List<AssemblyInstance>
                        {
                            assemblyInstance
                        });
                        if (resultSec == Autodesk.Revit.UI.Result.Cancelled)
                        {
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A missing workshop configuration counts as primary-only.
        /// </summary>
        private bool CreateUpdateViewsOnlyForPrimaryAssembly()
        {
            return _workshopConfiguration == null || _workshopConfiguration.AssemblyViewsConfig
                .CreateDetailViewsOnlyForPrimaryAssembly == true;
        }

        /// <summary>
        /// Returns null when the grouping was built for a type with no instances.
        /// </summary>
        private AssemblyInstance GetMainAssemblyAndItFrames()
        {
            return _mainAndSecondaryAssemblies.MainAssemblie;
        }
    }
}
