/*
 * Narrows the rotated-position choices shown in a WPF selector for a join item. Convert reads the
 * full EnumerationMember array, the CustomJoinTypeIdentity and an optional Rotation from a
 * multi-binding, copies the array to a list and passes it to GetValidRotatedPositionTypes, which
 * removes entries in place. Any failure returns the unfiltered array, and binding back throws.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class RotatedPositionByJoinTypeBindingConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var allPositionTypes = (values[0] as EnumerationMember[])!.ToList();
                CustomJoinTypeIdentity identity = (CustomJoinTypeIdentity)values[1];
                // Stays null when there is no third value or it is not a Rotation; null skips the
                // rotation filter entirely, whereas false applies it.
                bool? rotate90 = null;

                if (values.Length > 2)
                {
                    var val = values[2];

                    if (val is Rotation rotation)
                    {
                        rotate90 = rotation == Rotation.Rotate90;
                    }
                }

                var validItems = GetValidRotatedPositionTypes(identity, allPositionTypes, rotate90);
                return validItems.ToArray();
            }
            catch
            {
                // User control not initialized yet.
            }

            return values[0];
        }

        /// <summary>
        /// Two independent filters can both apply: the connected-wall options go when the identity
        /// hides them, and the centre options go when the rotation is known and is not Rotate90.
        /// removeItems accumulates across both, so the second pass also re-checks the first set,
        /// which by then finds nothing. Example: a hiding identity with rotate90 false removes all
        /// six listed types.
        /// </summary>
        public static List<EnumerationMember> GetValidRotatedPositionTypes(
            CustomJoinTypeIdentity identity,
            List<EnumerationMember> allPositionTypes,
            bool? rotate90)
        {
            List<JoinItemRotatedPositionType> removeItems = new();

            if (identity.IsConnectedWallRotatedPositionsHidden())
            {
                removeItems.AddRange(
                    new List<JoinItemRotatedPositionType>()
                    {
                        JoinItemRotatedPositionType.Automatic,
                        JoinItemRotatedPositionType.AutomaticDepthByJoining,
                        JoinItemRotatedPositionType.OppositeSideOfConnectedWall,
                        JoinItemRotatedPositionType.OutsideNearConnectedWall,
                    });

                RemoveValues(allPositionTypes, removeItems);
            }

            if (rotate90.HasValue && !rotate90.Value)
            {
                removeItems.AddRange(
                    new List<JoinItemRotatedPositionType>()
                    {
                        JoinItemRotatedPositionType.CenterExternal,
                        JoinItemRotatedPositionType.CenterInternal,
                    });

                RemoveValues(allPositionTypes, removeItems);
            }

            return allPositionTypes;
        }

        /// <summary>
        /// The backward walk keeps indices valid after RemoveAt; values that do not parse as
        /// JoinItemRotatedPositionType stay in the list.
        /// </summary>
        private static void RemoveValues(List<EnumerationMember> allAllignTypes, List<JoinItemRotatedPositionType> removeItems)
        {
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse<JoinItemRotatedPositionType>(allAllignTypes[i].Value.ToString(), out var value))
                {
                    if (removeItems.Contains(value))
                    {
                        allAllignTypes.RemoveAt(i);
                    }
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returns itself so the converter can be used inline in XAML.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
