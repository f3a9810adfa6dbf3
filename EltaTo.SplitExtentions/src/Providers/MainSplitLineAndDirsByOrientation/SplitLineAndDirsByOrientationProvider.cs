/*
 * Chooses the curve along which a profile is split, and the direction vectors around it, from a
 * requested split orientation. For HorizontalBySlope and Vertical the profile's own line and
 * vectors are used, with the up and right roles swapped for Vertical. Horizontal projects them
 * onto the XY plane through the origin, with world Z as the normal. SplitLineAndDirs then expands
 * the three given directions into all six directions.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.SplitExtentions.Enums;
using DB = Autodesk.Revit.DB;

namespace EltaTo.SplitExtentions.Providers.MainSplitLineAndDirsByOrientation
{
    public class SplitLineAndDirsByOrientationProvider : IValueProvider<SplitLineAndDirsByOrientationProviderArgs, SplitLineAndDirs>
    {
        public SplitLineAndDirs Provide(SplitLineAndDirsByOrientationProviderArgs args)
        {
            // Stays null when args is null or when any step throws, for example inside the
            // projection.
            SplitLineAndDirs result = null;

            try
            {
                if (args != null)
                {
                    switch (args.SplitOrientation)
                    {
                        case SplitDirection.HorizontalBySlope:
                            result = new SplitLineAndDirs(
                                    args.Profile.BottomToTopLine,
                                    args.Profile.PV.Top,
                                    args.Profile.PV.Right,
                                    args.Profile.PV.N);
                            break;
                        case SplitDirection.Horizontal:
                            {
                                // The plane normal is world Z through the origin, so the projected
                                // line and vectors lie flat whatever the slope of the profile.
                                var plane = PlaneUtils.NewPlane(DB.XYZ.BasisZ, DB.XYZ.Zero);
                                result = new SplitLineAndDirs(
                                    ProjectionUtils.CurveProjectionOnPlane(args.Profile.BottomToTopLine, plane),
                                    VectorUtils.GetVectorOnPlane(args.Profile.PV.Top, plane),
                                    VectorUtils.GetVectorOnPlane(args.Profile.PV.Right, plane),
                                    DB.XYZ.BasisZ);
                                break;
                            }
                        // Any orientation not matched above falls back to Vertical.
                        case SplitDirection.Vertical:
                        default:
                            // The profile's Right vector becomes the new up direction and Top
                            // becomes the new right, turning the frame a quarter turn relative to
                            // the other cases.
                            result = new SplitLineAndDirs(
                                    args.Profile.LeftToRightLine,
                                    args.Profile.PV.Right,
                                    args.Profile.PV.Top,
                                    args.Profile.PV.N);
                            break;
                    }
                }
            }
            catch { }

            return result;
        }
    }

    public class SplitLineAndDirs
    {
        public DB.Curve SplitCurve { get; private set; }

        public PositionVectors PV { get; private set; }

        /// <summary>
        /// Each opposite direction is the negation of the one given: Left is -leftToRight, Bottom
        /// is -bottomToTop and Back is -normal. A null input leaves both directions of its pair
        /// null.
        /// </summary>
        public SplitLineAndDirs(DB.Curve splitCurve, DB.XYZ bottomToTop, DB.XYZ leftToRight, DB.XYZ normal)
        {
            this.SplitCurve = splitCurve;

            PV = new PositionVectors
            {
                Left = leftToRight?.Negate(),
                Right = leftToRight,

                Bottom = bottomToTop?.Negate(),
                Top = bottomToTop,

                Back = normal?.Negate(),
                Front = normal,
            };
        }
    }

    public class SplitLineAndDirsByOrientationProviderArgs
    {
        /// <summary>
        /// Радиус-векторы профиля объекта (предполагается верхний радиус-вектор)
        /// </summary>
        public ProfileByVectors Profile { get; private set; }

        /// <summary>
        /// Selects the case in SplitLineAndDirsByOrientationProvider, with Vertical used for any
        /// value it does not list.
        /// </summary>
        public SplitDirection SplitOrientation { get; private set; }
    }
}
