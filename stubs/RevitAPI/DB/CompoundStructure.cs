// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CompoundStructure, the layers of a wall, floor or roof type.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds layers in order and numbers their LayerId by position when built.
    /// </summary>
    public class CompoundStructure : APIObject
    {
        private readonly List<CompoundStructureLayer> _layers;

        private CompoundStructure(IList<CompoundStructureLayer> layers)
        {
            _layers = layers.ToList();
            for (int i = 0; i < _layers.Count; i++)
                _layers[i].LayerId = i;
        }

        public int LayerCount => _layers.Count;

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) => new CompoundStructure(layers);

        public IList<CompoundStructureLayer> GetLayers() => _layers.ToList();

        public void SetLayers(IList<CompoundStructureLayer> layers)
        {
            _layers.Clear();
            _layers.AddRange(layers);
        }

        public double GetWidth() => _layers.Sum(l => l.Width);

        /// <summary>Index of the first core layer.</summary>
        public int GetFirstCoreLayerIndex()
        {
            // The core here is the stretch of Structure layers, or every layer when there is none;
            // Revit sets the core through its shell-layer counts instead.
            int index = _layers.FindIndex(l => l.Function == MaterialFunctionAssignment.Structure);
            return index < 0 ? 0 : index;
        }

        /// <summary>Index of the last core layer.</summary>
        public int GetLastCoreLayerIndex()
        {
            int index = _layers.FindLastIndex(l => l.Function == MaterialFunctionAssignment.Structure);
            return index < 0 ? _layers.Count - 1 : index;
        }
    }
}
