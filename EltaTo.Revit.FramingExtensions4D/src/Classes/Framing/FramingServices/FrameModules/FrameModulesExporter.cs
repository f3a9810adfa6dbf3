using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    /// <summary>
    /// The frame modules of one frame as the marking wrote them: the frame's members grouped by
    /// their "FM Module Mark", each module with its "FM Module Type" and the frame end it sits on.
    /// </summary>
    public class FrameModulesExporter
    {
        private const string FmModuleMark = "FM Module Mark";
        private const string FmModuleType = "FM Module Type";

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public FrameModulesExporter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Members without a module mark belong to no module; no frame gives no modules.
        /// </summary>
        public List<FrameModule> Export()
        {
            if (_frame == null)
            {
                return new List<FrameModule>();
            }

            var leftEnd = GetEndBeamIds(FrameSide.Left);
            var rightEnd = GetEndBeamIds(FrameSide.Right);

            return _frame.GetAllFrameBeams(_doc, true, false)
                .Where(x => x != null && !string.IsNullOrWhiteSpace(x.GetParameterValueString(FmModuleMark)))
                .GroupBy(x => x.GetParameterValueString(FmModuleMark))
                .Select(group =>
                {
                    var elements = group.ToList();
                    var side = elements.Any(x => leftEnd.Contains(x.Id)) ? FrameSide.Left
                        : elements.Any(x => rightEnd.Contains(x.Id)) ? FrameSide.Right
                        : FrameSide.Undefined;
                    return new FrameModule(elements, group.Key, elements[0].GetParameterValueString(FmModuleType), ToModuleSide(side));
                })
                .ToList();
        }

        private HashSet<ElementId> GetEndBeamIds(FrameSide side)
        {
            var segment = _frame.SideSegments?.Find(x => x.Side == side);
            return new HashSet<ElementId>(segment?.GetAllBeams(_doc).Where(x => x != null).Select(x => x.Id) ?? Enumerable.Empty<ElementId>());
        }

        private static FrameModuleSide ToModuleSide(FrameSide side)
        {
            switch (side)
            {
                case FrameSide.Left:
                    return FrameModuleSide.Left;
                case FrameSide.Right:
                    return FrameModuleSide.Right;
                default:
                    return FrameModuleSide.Undefined;
            }
        }
    }
}
