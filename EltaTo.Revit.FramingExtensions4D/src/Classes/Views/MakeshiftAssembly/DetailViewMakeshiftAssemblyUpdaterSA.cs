using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Builds the free detail views of assemblies: for each view item of the workshop configuration
    /// that asks for a free section view, a section cropped to the assembly from the item's side, set
    /// up and named by the configuration and linked to the main element, in place of the views the
    /// main element had.
    /// </summary>
    public class DetailViewMakeshiftAssemblyUpdaterSA
    {
        private const string HostFieldName = "MakeshiftAssemblyHost";

        private readonly DefaultWorkShopmanager _workshopConfiguration;
        private readonly UIDocument _uiDoc;
        private readonly Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool>
            _createDimensionsCallBack;
        private Element _mainElement;

        public DetailViewMakeshiftAssemblyUpdaterSA(DefaultWorkShopmanager workshopConfiguration, UIDocument uiDoc,
            Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool>
                createDimensionsCallBack)
        {
            _workshopConfiguration = workshopConfiguration;
            _uiDoc = uiDoc;
            _createDimensionsCallBack = createDimensionsCallBack;
        }

        /// <summary>
        /// The element the views made next are linked to; without one, each assembly is its own.
        /// </summary>
        public void SetMainElementForLinkBetweenViewAndElement(Element mainElement)
        {
            _mainElement = mainElement;
        }

        /// <summary>
        /// Replaces the free detail views of each assembly and dimensions them through the callback.
        /// Cancelled when the user stops the progress before an assembly is reached.
        /// </summary>
        public Result UpdateVirtualAssemblies(List<AssemblyInstance> assemblies)
        {
            var config = _workshopConfiguration?.AssemblyViewsConfig;
            foreach (AssemblyInstance assembly in assemblies.Where(x => x != null))
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                Document doc = _uiDoc.Document;
                Element host = _mainElement ?? assembly;
                DocumentUtils.DeleteElements(GetAllViewsOfHost(host, true), doc);
                if (config == null)
                {
                    continue;
                }

                List<Element> members = assembly.GetMemberIds().Select(doc.GetElement).Where(x => x != null).ToList();
                AssemblyData assemblyData = new AssemblyData(assembly);
                List<View> views = new List<View>();
                foreach (AssemblyViewConfigItem item in config.AssemblyViewConfigItems
                             .Where(x => x.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView)))
                {
                    View view = CreateSection(doc, assembly, members, item.AssemblieViewType);
                    if (view == null)
                    {
                        continue;
                    }

                    item.SetViewByConfig(view, config, assemblyData, false, true, "", true, false);
                    item.SetViewName(view, GetViewName(config.DetailViewNameSettings, item, assembly, assemblyData.MainElement), "", true);
                    AssemblyInfo.Persist(view, host.UniqueId, HostFieldName);
                    views.Add(view);
                }

                _createDimensionsCallBack?.Invoke(_workshopConfiguration, members, assemblyData.MainElement, views,
                    assembly, false, true);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// The views linked to the host; with onlyFreeViews, only those made as free detail views.
        /// </summary>
        public List<View> GetAllViewsOfHost(Element host, bool onlyFreeViews)
        {
            return new FilteredElementCollector(host.Document).OfClass(typeof(View)).Cast<View>()
                .Where(x => AssemblyInfo.Get<string>(x, HostFieldName) == host.UniqueId)
                .Where(x => !onlyFreeViews || AssemblyViewInfo.GetPersisted(x)?.IsMakeshiftAssemblyView == true)
                .ToList();
        }

        /// <summary>
        /// The free detail views of the document whose host is no longer in it (the assembly they
        /// were made for was taken apart or deleted).
        /// </summary>
        public static List<View> GetFreeViewsOfMissingHosts(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => AssemblyViewInfo.GetPersisted(x)?.IsMakeshiftAssemblyView == true)
                .Where(x => doc.GetElement(AssemblyInfo.Get<string>(x, HostFieldName) ?? string.Empty) == null)
                .ToList();
        }

        /// <summary>
        /// The section around the members' boxes, seen from the side the view type names in the
        /// assembly's own axes (X along it, Z up); null for a view type that is no section, or no
        /// section view type in the document.
        /// </summary>
        private static View CreateSection(Document doc, AssemblyInstance assembly, List<Element> members,
            RevitAssemblyViewType viewType)
        {
            XYZ right;
            XYZ up;
            switch (viewType)
            {
                case RevitAssemblyViewType.ElevationFront:
                    right = XYZ.BasisX;
                    up = XYZ.BasisZ;
                    break;
                case RevitAssemblyViewType.ElevationBack:
                    right = XYZ.BasisX.Negate();
                    up = XYZ.BasisZ;
                    break;
                case RevitAssemblyViewType.ElevationTop:
                case RevitAssemblyViewType.PlanDetail:
                    right = XYZ.BasisX;
                    up = XYZ.BasisY;
                    break;
                case RevitAssemblyViewType.ElevationBottom:
                case RevitAssemblyViewType.PlanDetailUp:
                    right = XYZ.BasisX;
                    up = XYZ.BasisY.Negate();
                    break;
                case RevitAssemblyViewType.DetailSectionA:
                    right = XYZ.BasisY;
                    up = XYZ.BasisZ;
                    break;
                case RevitAssemblyViewType.DetailSectionB:
                    right = XYZ.BasisY.Negate();
                    up = XYZ.BasisZ;
                    break;
                default:
                    return null;
            }

            ViewFamilyType sectionType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>().FirstOrDefault(x => x.ViewFamily == ViewFamily.Section);
            if (sectionType == null)
            {
                return null;
            }

            Transform toModel = AssemblyUtils.GetAssemblyTransform(assembly);
            Transform toLocal = toModel.Inverse;
            List<XYZ> corners = new List<XYZ>();
            foreach (BoundingBoxXYZ box in members.Select(x => x.get_BoundingBox(null)).Where(x => x != null))
            {
                foreach (double x in new[] { box.Min.X, box.Max.X })
                foreach (double y in new[] { box.Min.Y, box.Max.Y })
                foreach (double z in new[] { box.Min.Z, box.Max.Z })
                {
                    corners.Add(toLocal.OfPoint(box.Transform.OfPoint(new XYZ(x, y, z))));
                }
            }

            if (!corners.Any())
            {
                return null;
            }

            XYZ min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z));
            XYZ max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z));
            XYZ center = (min + max) / 2;
            XYZ half = (max - min) / 2;
            XYZ viewDirection = right.CrossProduct(up);
            XYZ extent = new XYZ(Math.Abs(half.DotProduct(right)), Math.Abs(half.DotProduct(up)),
                Math.Abs(half.DotProduct(viewDirection)));

            BoundingBoxXYZ sectionBox = new BoundingBoxXYZ
            {
                Transform = new Transform(Transform.Identity)
                {
                    Origin = toModel.OfPoint(center),
                    BasisX = toModel.OfVector(right),
                    BasisY = toModel.OfVector(up),
                    BasisZ = toModel.OfVector(viewDirection)
                },
                Min = extent.Negate(),
                Max = extent
            };
            return ViewSection.CreateSection(doc, sectionType.Id, sectionBox);
        }

        /// <summary>
        /// The view name put together from the chosen parts, each between its prefix and suffix: the
        /// main element's mark, the assembly's name or mark, the item's view name.
        /// </summary>
        private static string GetViewName(DetailViewNameModel nameSettings, AssemblyViewConfigItem item,
            AssemblyInstance assembly, Element mainElement)
        {
            var parts = nameSettings?.SelectedItems ?? Enumerable.Empty<DetailViewNameParameterItem>();
            string name = string.Concat(parts.Select(x => x.Prefix + GetNamePart(x.Parameter, item, assembly, mainElement) + x.Suffix));
            return string.IsNullOrWhiteSpace(name) ? assembly.AssemblyTypeName + " " + item.ViewName : name;
        }

        private static string GetNamePart(DetailViewNameParameterItemType part, AssemblyViewConfigItem item,
            AssemblyInstance assembly, Element mainElement)
        {
            switch (part)
            {
                case DetailViewNameParameterItemType.HostMark:
                    return mainElement?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? "";
                case DetailViewNameParameterItemType.AssemblyName:
                    return assembly.AssemblyTypeName;
                case DetailViewNameParameterItemType.AssemblyMark:
                    return assembly.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? "";
                default:
                    return item.ViewName;
            }
        }
    }
}
