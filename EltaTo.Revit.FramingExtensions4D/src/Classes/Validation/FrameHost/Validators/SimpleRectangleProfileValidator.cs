/*
 * Rejects a framing host whose base profile is not a plain rectangle aligned with the host's
 * directions. The parent host's profile is split into left, right, top and bottom curves relative
 * to the host's left-to-right and bottom-to-top vectors. The check passes only with exactly four
 * curves, one on each side, whose top and bottom curves are parallel to left-to-right. A null
 * profile also fails, with the parent host set as the flagged element.
 */
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
    public class SimpleRectangleProfileValidator : IPreFrameValidator
    {
        private readonly FramingHost _host;

        public SimpleRectangleProfileValidator(FramingHost host)
        {
            _host = host;
        }

        public ValidationResult Validate()
        {
            var profile = BaseProfileManager.CalculateProfile(_host.ParentHost);
            if (profile != null)
            {
                var profileModel = ProfileCurveModelAnalyzer.GetProfileCurveModel(profile, null,
                    _host.Fv.LeftToRight, _host.Fv.BottomToTop);
                // The direction test accepts top and bottom curves running either way. The left
                // and right curves are checked only by count. Unlike the opening validators, this
                // method catches no exceptions.
                if (profileModel.AllCurves.Count == 4 &&
                    profileModel.LeftSideCurves.Count == 1 &&
                    profileModel.RightSideCurves.Count == 1 &&
                    profileModel.TopCurves.Count == 1 &&
                    profileModel.BottomCurves.Count == 1 &&
                    VectorUtils.GetVectorOfCurve(profileModel.TopCurves.FirstOrDefault()).IsVectorsEqualAnySide(_host.Fv.LeftToRight) &&
                    VectorUtils.GetVectorOfCurve(profileModel.BottomCurves.FirstOrDefault()).IsVectorsEqualAnySide(_host.Fv.LeftToRight))
                {
                    return ValidationResult.GetValid();
                }
            }

            return new ValidationResult
            {
                Element = _host.ParentHost,
                IsValid = false,
                Message = FramingLocalizationUtils.GetString("globalCaptionValidationProfileIsNotRectangle")
            };
        }
    }
}
