using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Writes one FM Module onto the members of each opening of a frame (its kings, trimmers,
    /// header, sill, cripples and the noggings laid only through it), marked
    /// "&lt;type&gt; &lt;wall mark&gt; &lt;opening mark&gt; &lt;number&gt;". A joined opening is
    /// one module, or one module per opening in it when the tool settings separate them.
    /// </summary>
    public static class OpeningsFmModuleWriter
    {
        private const string Separator = " ";

        /// <summary>
        /// A failure on one opening leaves its members unwritten and goes on with the next.
        /// </summary>
        public static void SetFmModuleParameters(List<FrameOpening> frameOpenings, Document doc, XYZ frameLeftToRight,
            TotalFrame frame, MarkConfig markConf, string wallMark, FramingHost framingHost)
        {
            bool separateJoined = frame.CommonWallFrameInfo.ToolsSettings.SeparateJoinedOpeningsFmModules;
            var numberer = new FrameOpeningsNumberer(separateJoined ? frame.GetSingleFrameOpenings() : frameOpenings, frameLeftToRight);

            foreach (FrameOpening fOpening in frameOpenings)
            {
                try
                {
                    if (separateJoined && fOpening.IsJoinedOpening())
                    {
                        var jUpdater = new JoinedOpeningUpdater(framingHost, null, frame, frame.GetCurrentLayerWidth(), null,
                            frame.CommonWallFrameInfo.FrameV, null, null);
                        JoinedOpeningSeparateOpeningsFmModuleWriter.SetFmModuleParameters(fOpening.JoinedOpening, doc, frame, wallMark,
                            jUpdater, null, null, null, null, numberer);
                        continue;
                    }

                    var elements = GetOpeningModuleElements(fOpening, frame, doc);
                    string fmModuleType = GetSingleOpeningFmModuleType(fOpening, doc);
                    string fmModuleMark = fmModuleType + Separator + wallMark + Separator + GetOpeningMark(fOpening, doc)
                                          + Separator + numberer.GetOpeningNumber(fOpening);

                    FmModuleWriter.SetFmModuleParameters(elements, fmModuleType, fmModuleMark);
                    CustomJoinFmModuleManager.SetPreassembledParameter(elements, IsOpeningPreassembled(fOpening));
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// "JoinedOpening" for a joined opening; else "Door", "Window" or "Opening" by the
        /// category of the opening element.
        /// </summary>
        public static string GetSingleOpeningFmModuleType(FrameOpening fOpening, Document doc)
        {
            if (fOpening.IsJoinedOpening())
            {
                return "JoinedOpening";
            }

            switch (fOpening.GetOpeningCategory(doc))
            {
                case BuiltInCategory.OST_Doors:
                    return "Door";
                case BuiltInCategory.OST_Windows:
                    return "Window";
                default:
                    return "Opening";
            }
        }

        /// <summary>
        /// An opening is preassembled when each item of its left and right king joins is marked
        /// preassembled; an opening without king join items is not.
        /// </summary>
        public static bool IsOpeningPreassembled(FrameOpening fOpening)
        {
            var kingType = fOpening?.OpeningSettings?.CustomKingType;
            var items = new[] { kingType?.CustomKingTypeLeft, kingType?.CustomKingTypeRight }
                .SelectMany(x => x?.Definition?.Items ?? Enumerable.Empty<Joins.CustomFramingJoins.Model.CustomJoinItemWithType>())
                .ToList();
            return items.Count > 0 && items.All(x => x.JoinItemDefinition != null && x.JoinItemDefinition.PreAssembled);
        }

        private static List<FamilyInstance> GetOpeningModuleElements(FrameOpening fOpening, TotalFrame frame, Document doc)
        {
            var elements = fOpening.GetAllBeams(doc, true, true);
            elements.AddRange(NoggingsThroughOpeningShouldBeInOpeningFmModule.GetAttachedNoggingThroughOpening(fOpening, frame, doc));
            return elements.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// The marks of the opening elements, joined by ", " for a joined opening.
        /// </summary>
        private static string GetOpeningMark(FrameOpening fOpening, Document doc)
        {
            return string.Join(", ", fOpening.GetSingleFrameOpenings(false)
                .Select(x => x.OpeningInfo?.GetOpening(doc))
                .Where(x => x != null)
                .Select(x => x.GetMark()));
        }
    }
}
