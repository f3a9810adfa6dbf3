using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The noggings a frame holds for one nogging configuration: the settings they were laid
    /// with and the noggings of its two arrays.
    /// </summary>
    public class NoggingsManager
    {
        public NoggingsManager()
        {
        }

        public NoggingsManager(NoggingSettings settings)
        {
            Settings = settings;
        }

        public NoggingSettings Settings { get; set; }

        /// <summary>
        /// The noggings of the first array.
        /// </summary>
        public List<HorizontalFrameSegment> Noggings { get; set; } = new List<HorizontalFrameSegment>();

        /// <summary>
        /// The noggings of the second array.
        /// </summary>
        public List<HorizontalFrameSegment> Noggings2 { get; set; } = new List<HorizontalFrameSegment>();

        public List<HorizontalFrameSegment> GetAllSegments()
        {
            return (Noggings ?? new List<HorizontalFrameSegment>())
                .Concat(Noggings2 ?? new List<HorizontalFrameSegment>())
                .Where(x => x != null)
                .ToList();
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetAllSegments().SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetAllArray1Beams(Document doc)
        {
            return (Noggings ?? new List<HorizontalFrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetAllArray2Beams(Document doc)
        {
            return (Noggings2 ?? new List<HorizontalFrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
