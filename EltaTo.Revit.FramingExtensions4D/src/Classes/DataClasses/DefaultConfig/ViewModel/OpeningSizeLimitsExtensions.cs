using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class OpeningSizeLimitsExtensions
    {
        /// <summary>
        /// The openings at least as wide and as high as the limits; an opening whose size is not
        /// known is kept.
        /// </summary>
        public static List<FrameOpening> Filter(this OpeningSizeLimits limits, List<FrameOpening> openings)
        {
            return (openings ?? new List<FrameOpening>())
                .Where(x => x.OpeningInfo?.FrameVectors == null || (x.OpeningInfo.Width >= limits.MinWidth && x.OpeningInfo.Height >= limits.MinHeight))
                .ToList();
        }
    }
}
