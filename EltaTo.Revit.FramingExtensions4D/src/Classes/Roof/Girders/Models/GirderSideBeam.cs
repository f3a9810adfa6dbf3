/*
 * Groups the beams along one side of a girder and exposes their location curves merged into one
 * curve.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Utilities;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models
{
    public class GirderSideBeam
    {
        /// <summary>
        /// side beams - one side
        /// </summary>
        public List<Element> Beams { get; set; } = new List<Element>();

        private Curve _lc;

        /// <summary>
        /// contains merging of all beams lc
        /// </summary>
        public Curve LC
        {
            get
            {
                // Merged on first read and cached; a null or empty Beams list leaves it null, and
                // later changes to Beams are not reflected until LC is set to null.
                if (_lc == null && !CollectionUtils.IsNullOrEmptyIList(Beams))
                {
                    List<Curve> lcs = new List<Curve>();
                    Beams.ForEach(b =>
                    {
                        lcs.Add(LocationUtils.GetLocationCurveCurve(b));
                    });

                    _lc = CurveUtils.ConnectToOneLineByMostDistantPoints(lcs);
                }

                return _lc;
            }
            set
            {
                _lc = value;
            }
        }
    }
}
