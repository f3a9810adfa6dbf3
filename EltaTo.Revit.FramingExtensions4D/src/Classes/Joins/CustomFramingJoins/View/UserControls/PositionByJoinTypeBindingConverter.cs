/*
 * Filters and relabels the join item positions offered in a WPF selector according to the join
 * being edited. Convert takes the full EnumerationMember array and a CustomJoinTypeIdentity from a
 * multi-binding, copies the array to a list and hands it to GetValidXPositionTypes. That method
 * picks one case from the identity, removes positions through RemoveValues, and for some cases
 * swaps descriptions through the Translate helpers. Working on a copy leaves the bound source
 * array unchanged. The converter only works one way; binding back throws.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class PositionByJoinTypeBindingConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// values[0] must be an EnumerationMember array and values[1] a CustomJoinTypeIdentity; any
        /// cast, null or index failure is swallowed and the unfiltered values[0] is returned, so
        /// the control lists every position until both inputs are ready.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var identity = (CustomJoinTypeIdentity)values[1];
                var allPositionTypes = (values[0] as EnumerationMember[])!.ToList();
                return GetValidXPositionTypes(identity, allPositionTypes).ToArray();
            }
            catch
            {
                // User control not initialized yet.
            }

            return values[0];
        }

        /// <summary>
        /// The branches are tested in order and only the first match applies, so an identity that
        /// is both stud-like and an F join is handled as a stud. Removal works in place on the
        /// passed list, while the first branch may return a different list from GetValid; when no
        /// branch matches, the list comes back untouched.
        /// </summary>
        public static List<EnumerationMember> GetValidXPositionTypes(
            CustomJoinTypeIdentity identity,
            List<EnumerationMember> allPositionTypes)
        {
            WallJoinType type = identity.ConnectionType;

            if (identity.IsOnlyStandardPositionValid())
            {
                allPositionTypes = Converters.CustomJoinAvailableItemPositions.GetValid(allPositionTypes, identity);
            }
            else if (identity.IsRidgeLikeWithTwoPredefinedPositions())
            {
                RemoveValues(
                    allPositionTypes,
                    new()
                    {
                        JoinItemPossition.Standart,
                        JoinItemPossition.Center,
                        JoinItemPossition.CenterSide1,
                        JoinItemPossition.CenterSide2,
                        JoinItemPossition.ExternalSide2,
                        JoinItemPossition.InternalSide2,
                        JoinItemPossition.ConnectedLayerOppositeSideCenter,
                    });

                // Inside the ridge-like case the order decides the labels: ridge first, then the
                // window-window bottom trimmer, and any other ridge-like identity gets the plain
                // joined bottom trimmer terms.
                if (identity.IsRidge())
                {
                    TranslateToRidgeSpecificTerms(allPositionTypes);
                }
                else if (identity.IsJoinedBottomTrimmerWindowWindow())
                {
                    TranslateToJoinedOpeningBottomTrimmerWindowWindowSpecificTerms(allPositionTypes);
                }
                else
                {
                    // Joined Bottom Trimmer
                    TranslateToJoinedOpeningBottomTrimmerSpecificTerms(allPositionTypes);
                }
            }
            else if (identity.DrawLikeStud() || identity.IsNogging())
            {
                RemoveValues(
                         allAllignTypes: allPositionTypes,
                         removeItems:
                         [
                             JoinItemPossition.CenterSide1,
                             JoinItemPossition.CenterSide2,
                             JoinItemPossition.InternalSide1,
                             JoinItemPossition.InternalSide2,
                             JoinItemPossition.ConnectedLayerOppositeSideCenter,
                         ]);

                // Stud terms are applied to every item here; for a nogging not drawn like a stud,
                // the nogging terms then replace those descriptions, because each pass builds new
                // members from the value alone.
                TranslateToStudSpecificTerms(allPositionTypes);

                if (identity.IsNogging() && !identity.DrawLikeStud())
                {
                    TranslateToNoggingSpecificTerms(allPositionTypes);
                }

            }
            else if (WallJoinTypeUtils.IsFJoin(type))
            {
                List<JoinItemPossition> itemsToRemove = new()
                {
                    JoinItemPossition.Center,
                    JoinItemPossition.CenterSide1,
                    JoinItemPossition.CenterSide2,
                    JoinItemPossition.ExternalSide1,
                    JoinItemPossition.ExternalSide2,
                    JoinItemPossition.InternalSide2,
                    JoinItemPossition.ConnectedLayerOppositeSideCenter,
                };

                // Butt L joins keep ConnectedLayerOppositeSideCenter, so for them six positions
                // are removed instead of seven.
                if (WallJoinTypeUtils.IsButtLJoin(type))
                {
                    itemsToRemove.Remove(JoinItemPossition.ConnectedLayerOppositeSideCenter);
                }

                RemoveValues(
                         allAllignTypes: allPositionTypes,
                         removeItems: itemsToRemove);
            }
            else if (WallJoinTypeUtils.IsLJoin(type))
            {
                List<JoinItemPossition> itemsToRemove = new()
                {
                    JoinItemPossition.ExternalSide1,
                    JoinItemPossition.ConnectedLayerOppositeSideCenter,
                };

                RemoveValues(
                         allAllignTypes: allPositionTypes,
                         removeItems: itemsToRemove);
            }

            return allPositionTypes;
        }

        /// <summary>
        /// Walks backwards so RemoveAt never shifts an index still to be visited; items whose Value
        /// does not parse as a JoinItemPossition are kept. Example: with four items and the last
        /// one listed for removal, index 3 is removed and indices 2 to 0 are still checked at their
        /// original positions.
        /// </summary>
        private static void RemoveValues(List<EnumerationMember> allAllignTypes, List<JoinItemPossition> removeItems)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse<JoinItemPossition>(allAllignTypes[i].Value.ToString(), out var value))
                {
                    if (removeItems.Contains(value))
                    {
                        allAllignTypes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds each parsable item with its ridge label while keeping the same Value; items
        /// that do not parse keep their description.
        /// </summary>
        private static void TranslateToRidgeSpecificTerms(List<EnumerationMember> allAllignTypes)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemPossition value))
                {
                    // A new EnumerationMember replaces the shared one, so other bindings using the
                    // same instances keep their original description.
                    allAllignTypes[i] = new EnumerationMember { Value = allAllignTypes[i].Value, Description = value.GetRidgeTranslation() };
                }
            }
        }

        /// <summary>
        /// Same pattern as the ridge pass, with the joined bottom trimmer labels.
        /// </summary>
        private static void TranslateToJoinedOpeningBottomTrimmerSpecificTerms(List<EnumerationMember> allAllignTypes)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemPossition value))
                {
                    allAllignTypes[i] = new EnumerationMember { Value = allAllignTypes[i].Value, Description = value.GetJoinedBottomTrimmerTranslation() };
                }
            }
        }

        /// <summary>
        /// Same pattern, with the labels for the window-window variant of the joined bottom
        /// trimmer.
        /// </summary>
        private static void TranslateToJoinedOpeningBottomTrimmerWindowWindowSpecificTerms(List<EnumerationMember> allAllignTypes)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemPossition value))
                {
                    allAllignTypes[i] = new EnumerationMember { Value = allAllignTypes[i].Value, Description = value.GetJoinedBottomTrimmerWindowWindowTranslation() };
                }
            }
        }

        /// <summary>
        /// Same pattern, with stud labels; noggings also pass through here before their own pass.
        /// </summary>
        private static void TranslateToStudSpecificTerms(List<EnumerationMember> allAllignTypes)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemPossition value))
                {
                    allAllignTypes[i] = new EnumerationMember { Value = allAllignTypes[i].Value, Description = value.GetStudTranslation() };
                }
            }
        }

        /// <summary>
        /// Same pattern, with nogging labels; it runs after the stud pass so these descriptions
        /// win.
        /// </summary>
        private static void TranslateToNoggingSpecificTerms(List<EnumerationMember> allAllignTypes)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemPossition value))
                {
                    allAllignTypes[i] = new EnumerationMember { Value = allAllignTypes[i].Value, Description = value.GetNoggingTranslation() };
                }
            }
        }

        /// <summary>
        /// The filtered list is display-only, so binding back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returning the instance lets XAML use the converter inline without declaring it as a
        /// resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
