/*
 * Gets the two side beam runs between which a new girder is inserted. Provide first uses the
 * current selection if it holds exactly two elements that pass the filter; otherwise it prompts
 * the user to pick them. Each picked beam is then expanded into its inline run, and the first
 * becomes From, the second To. The static ConstructSelectionFilter is also used by the update and
 * inline providers. It accepts a beam only if it passes the material filter, is sloped, and either
 * has a family name starting with a hip, valley or common rafter name or has a matching type
 * "Usage" value.
 */
using Ac.Mui;
using EltaTo.BimCore.Filtering.ElementFilters;
using EltaTo.BimCore.Filtering.ParameterFilters;
using EltaTo.BimCore.Filtering.SelectionFilters;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.BimCore.Services.Parameters.ParameterValues.String;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    /// <summary>
    /// Provider which provides from and to girder side beams.
    /// </summary>
    public class GirderSideBeamsProvider : IProvider<GirderSideBeams>
    {
        /// <summary>
        /// The document h
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// The inline beams provider
        /// </summary>
        private IValueProvider<Element, List<Element>> _inlineBeamsProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="GirderSideBeamsProvider"/> class.
        /// </summary>
        /// <param name="docH">The document h.</param>
        public GirderSideBeamsProvider(DocumentContainer docH)
        {
            _docH = docH;
            _inlineBeamsProvider = new InlineBeamsProvider(docH);
        }
        /// <summary>
        /// Provides girder side beam items.
        /// </summary>
        /// <returns>
        /// <see cref="IProvider{T}.Provide" />
        /// </returns>
        public GirderSideBeams Provide()
        {
            try
            {
                // One filter serves both the pre-selection check and the interactive prompt, so
                // both accept the same elements.
                SelectionFilterWithIFilter sfwf = new SelectionFilterWithIFilter(ConstructSelectionFilter(_docH));
                List<Element> ids = _docH.UiDoc.GetElementsFromSelection(sfwf);

                // The null-conditional makes a missing selection count as not two, so the user is
                // prompted in that case as well.
                if (ids?.Count != 2)
                {
                    ids = SelectionUtils.PromptUserToSelectInModelMultiEscape(_docH.UiDoc, ObjectType.Element,
                        sfwf, Localization
                        .GetString("messageSelectTwoBeamsForGirder", "Select two Hip/Valley/Common beams to instert Girder."), false, 2, false);
                }

                // Any count other than two, including a cancelled prompt, falls through to null.
                if (ids?.Count == 2)
                {
                    // Selection order decides which side is From and which is To.
                    List<Element> fromBeam = _inlineBeamsProvider.Provide(ids[0]);
                    List<Element> toBeam = _inlineBeamsProvider.Provide(ids[1]);

                    return new GirderSideBeams()
                    {
                        FromBeam = new GirderSideBeam { Beams = fromBeam },
                        ToBeam = new GirderSideBeam { Beams = toBeam },
                    };
                }
            }
            catch
            {
                //Ignore
            }

            // Null is returned both when no valid pair was chosen and when an exception was
            // swallowed.
            return null;
        }

        /// <summary>
        /// Constructs the selection filter.
        /// </summary>
        /// <param name="docH">The document h.</param>
        /// <returns><see cref="IFilter{Element}" /></returns>
        public static IFilter<Element> ConstructSelectionFilter(DocumentContainer docH)
        {
            // Family names come from a provider keyed on the document's display unit system, so
            // the accepted prefixes depend on that system.
            RafterTypesFamilyNames types =
                new RafterTypesFamilyNamesProvider().Provide(docH.DisplayUnitSystem);

            // The filter checks the element's family name, reached through
            // ElementAsFamilyProvider, against each prefix.
            ElementNameStartWithFilter filter =
                new ElementNameStartWithFilter(new List<string> { types.FAMILY_HIP_BEAM, types.FAMILY_VALLEY_BEAM, types.FAMILY_COMMON_RAFTER })
                {
                    ElementCaster = new ElementAsFamilyProvider()
                };

            // OR: a beam qualifies by family name prefix or by its type "Usage" parameter, so
            // beams from other families are still accepted when their usage matches.
            CompositeElementOrFilter<Element> cf2 = new CompositeElementOrFilter<Element>();
            cf2.Filters.Add(filter);
            // Reads the type-level "Usage" parameter as a string and compares it for equality with
            // each listed value.
            cf2.Filters.Add(new ParameterMultiValueFilter()
            {
                Criteria = new List<string>() { "Joist", "Hip Rafter", "Valley Rafter", "Stud", "Stud-Joist" },
                CriteriaComparer = new IsStringEqual<Element, Parameter>(),
                ValueProvider = new StringByParamValueProvider(new ParameterByTypeParameterNameProvider("Usage")),
                CriteriaValueConverterToApi = new EmptyValueConverter(),
            });

            // AND: material, slope and the family-or-usage test must all pass.
            CompositeElementAndFilter<Element> cf3 = new CompositeElementAndFilter<Element>();
            cf3.Filters.Add(GetStrMaterialFilter());
            cf3.Filters.Add(new ElementPredicateFilter(CheckIfElementsEndPointsZDiffer));
            cf3.Filters.Add(cf2);
            return cf3;
        }

        /// <summary>
        /// Gets the string material filter.
        /// </summary>
        /// <param name="isMetalCnc">if set to <c>true</c> [is metal CNC].</param>
        /// <returns>
        ///   <see cref="IFilter{Element}" />
        /// </returns>
        public static IFilter<Element> GetStrMaterialFilter(bool isMetalCnc = false)
        {
            // Wood is the default material; steel replaces it when the global tool state reports
            // the steel tool or the caller passes isMetalCnc.
            IFilter<Element> bf = new IsNonEmptyBeam(StructuralMaterialType.Wood);
            if (GLOBAL_STATE.IsSteelTool() | isMetalCnc)
            {
                bf = new IsNonEmptyBeam(StructuralMaterialType.Steel);
            }

            return bf;
        }

        /// <summary>
        /// Constructs the common rafter filter.
        /// </summary>
        /// <param name="docH">The document h.</param>
        /// <returns>
        ///   <see cref="IFilter{Element}" />
        /// </returns>
        public static IFilter<Element> ConstructCommonRafterFilter(DocumentContainer docH)
        {
            // A narrower variant that matches only the common rafter family or "Joist" usage,
            // without the material and slope checks.
            RafterTypesFamilyNames types =
            new RafterTypesFamilyNamesProvider().Provide(docH.DisplayUnitSystem);

            ElementNameStartWithFilter filter =
                new ElementNameStartWithFilter(new List<string> { types.FAMILY_COMMON_RAFTER })
                {
                    ElementCaster = new ElementAsFamilyProvider()
                };
            IFilter<Element> tf = new ParameterMultiValueFilter()
            {
                Criteria = new List<string>() { "Joist" },
                CriteriaComparer = new IsStringEqual<Element, Parameter>(),
                ValueProvider = new StringByParamValueProvider(new ParameterByTypeParameterNameProvider("Usage")),
                CriteriaValueConverterToApi = new EmptyValueConverter(),
            };
            CompositeElementOrFilter<Element> cf = new CompositeElementOrFilter<Element>();
            cf.Filters.Add(filter);
            cf.Filters.Add(tf);

            return cf;
        }

        /// <summary>
        /// Checks if elements end points z differ.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns><c>true</c> if element end points z are different, <c>false</c> otherwise.</returns>
        private static bool CheckIfElementsEndPointsZDiffer(Element element)
        {
            try
            {
                Curve c = LocationUtils.GetLocationCurveCurve(element);
                if (c != null)
                {
                    XYZ startPoint = c.GetEndPoint(0);
                    XYZ endPoint = c.GetEndPoint(1);
                    // Flat beams are rejected: start Z 3.0 and end Z 3.0 gives false, while 3.0
                    // and 4.2 gives true, with equality judged within IsDoublesEqual tolerance.
                    return !startPoint.Z.IsDoublesEqual(endPoint.Z);
                }
            }
            catch
            {

            }
            // Elements with no location curve, or whose curve read throws, are treated as not
            // sloped and so are rejected.
            return false;
        }
    }
}
