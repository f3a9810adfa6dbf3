using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    /// <summary>
    /// Dimensioning of the views made for smart assemblies.
    /// </summary>
    public static class SmartAssembliesAssemblyManager
    {
        /// <summary>
        /// The callback that dimensions the views made for an assembly (workshop configuration,
        /// members, main element, views, assembly, whether the views were updated rather than made,
        /// whether they are free detail views). Each view whose configuration item is dimensionable
        /// and names one of the given dimensioning configurations gets the overall dimension of the
        /// main element across the view, below it, at the configuration's distance and with its
        /// total dimension type; an updated view loses the dimensions it had first. Nothing is done
        /// outside the started transaction.
        /// </summary>
        public static Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool>
            GenerateCreateDimensionsCallBack(List<SmartAssembliesSettingsVM> dimensionConfigs, Transaction tr, Document doc)
        {
            return (workshopConfiguration, elements, mainElement, views, assembly, isUpdate, isMakeshiftAssembly) =>
            {
                if (tr == null || tr.GetStatus() != TransactionStatus.Started || mainElement == null ||
                    workshopConfiguration?.AssemblyViewsConfig == null)
                {
                    return;
                }

                foreach (View view in views ?? new List<View>())
                {
                    AssemblyViewConfigItem item = workshopConfiguration.AssemblyViewsConfig.GetViewParameters(view);
                    SmartAssembliesSettingsVM settings = item != null && item.IsViewDimensionable()
                        ? dimensionConfigs?.FirstOrDefault(x => x.GUID == item.DimensioningTemplate?.DimensioningGUID?.GUID)
                        : null;
                    if (settings == null)
                    {
                        continue;
                    }

                    if (isUpdate)
                    {
                        DocumentUtils.DeleteElements(new FilteredElementCollector(doc, view.Id).OfClass(typeof(Dimension))
                            .Select(x => x.Id).ToList(), doc);
                    }

                    CreateTotalDimension(doc, view, mainElement, settings);
                }
            };
        }

        /// <summary>
        /// The dimension between the two faces of the element that lie farthest apart along the
        /// view's right direction; none when the element has no two such faces.
        /// </summary>
        private static void CreateTotalDimension(Document doc, View view, Element element, SmartAssembliesSettingsVM settings)
        {
            XYZ right = view.RightDirection;
            List<PlanarFace> ends = element.GetElementSolids()
                .SelectMany(x => x.Faces.OfType<PlanarFace>())
                .Where(x => x.Reference != null && x.FaceNormal.CrossProduct(right).IsZeroLength())
                .OrderBy(x => x.Origin.DotProduct(right))
                .ToList();
            if (ends.Count < 2 || Math.Abs((ends.Last().Origin - ends.First().Origin).DotProduct(right)) < 1e-9)
            {
                return;
            }

            ReferenceArray references = new ReferenceArray();
            references.Append(ends.First().Reference);
            references.Append(ends.Last().Reference);

            BoundingBoxXYZ box = element.get_BoundingBox(null);
            double bottom = (from x in new[] { box.Min.X, box.Max.X }
                from y in new[] { box.Min.Y, box.Max.Y }
                from z in new[] { box.Min.Z, box.Max.Z }
                select box.Transform.OfPoint(new XYZ(x, y, z)).DotProduct(view.UpDirection)).Min();
            XYZ start = ends.First().Origin;
            XYZ below = view.UpDirection * (bottom - start.DotProduct(view.UpDirection));
            Line line = Line.CreateBound(start + below, start + below + right);

            DimensionType dimensionType = settings.TotalDimensionType?.GetDimensionType(doc);
            double distance = FrameDimensionConfigItem.GetDimensionDistanceFromFrame(doc, dimensionType, view, line,
                references, settings.DistanceFromElementFactor);
            line = Line.CreateBound(line.GetEndPoint(0) - view.UpDirection * distance,
                line.GetEndPoint(1) - view.UpDirection * distance);
            if (dimensionType != null)
            {
                doc.Create.NewDimension(view, line, references, dimensionType);
            }
            else
            {
                doc.Create.NewDimension(view, line, references);
            }
        }
    }
}
