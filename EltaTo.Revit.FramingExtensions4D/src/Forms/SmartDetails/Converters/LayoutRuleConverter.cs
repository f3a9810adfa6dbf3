/*
 * Filters the LayoutRule choices offered for a rule by whether the family is line based, whether
 * the X axis is being edited, the layout direction and the MEP hanger tool type. Convert narrows
 * an array of EnumerationMember items for a list binding, Allow applies the same tests to a single
 * LayoutRule, and GetFirstAllowedValue uses Allow to pick a default. The Is helpers compare by
 * parsing the argument's text, so they accept both enum values and member Value objects.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
	public class LayoutRuleConverter : IValueConverter
	{
		/// <summary>
		/// Set only by the three-argument constructor; the parameterless one leaves both flags
		/// false, so the line-based and X-axis branches never apply.
		/// </summary>
		private bool _isLineBased;
		private bool _isXAxis;
		private LayoutDirection _layoutDirection;

		public LayoutRuleConverter(bool isLineBased, bool isXAxis, LayoutDirection layoutDirection )
		{
			_layoutDirection = layoutDirection;
			_isXAxis = isXAxis;
			_isLineBased = isLineBased;
		}
		public LayoutRuleConverter() { }
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var enumMembers = (value as EnumerationMember[]).ToList();

				// Line based family
				if (_isLineBased && _isXAxis)
				{
					// Always fixed length
					enumMembers = enumMembers.Where(x => !IsFixedSpacing(x.Value)
					&& !IsRelativeDistance(x.Value) && !IsFixedMaxSpacing(x.Value)).ToList();

					// The caption is written onto the member objects themselves, so this entry
					// keeps the new text wherever those instances are shown.
					enumMembers.Where(IsFixedNumberAndFixedSpacing).ForEachExt(
						x => x.Description = Localization.GetString("globalCaptionFixedNumberFixedLength"));

					
				}
				else if (!_isLineBased && _isXAxis)
				{
					if (_layoutDirection == LayoutDirection.Start || _layoutDirection == LayoutDirection.End)
					{
						// start or end
						enumMembers = enumMembers.Where(x => IsFixedSpacing(x.Value)
						|| IsFixedNumberAndFixedSpacing(x.Value)
						).ToList();
					}
					else
					{
						// Bottom or Top or BottomAndTop
						enumMembers = enumMembers.Where(x => !IsFixedSpacing(x.Value)).ToList();
					}
				}
				else
				{
					// Bottom or top
					enumMembers = enumMembers.Where(x => !IsFixedSpacing(x.Value)).ToList();
				}


				// MEP hangers laid out from start to end also lose the
				// fixed-number-and-fixed-distance rule, on top of the filtering above.
				if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() &&
					 _layoutDirection == LayoutDirection.StartEnd)
				{
					enumMembers = enumMembers.Where(x => !IsFixedNumberAndFixedSpacing(x.Value)).ToList();
				}

				// A true parameter keeps only the two fixed-number rules and false drops the
				// relative-distance rule; null or non-boolean text leaves the filtered list
				// unused, so the original value is returned.
				bool? rd = AllowRelativeDistance(parameter);

				if (rd != null)
				{
					return rd.Value ? enumMembers.Where(x => IsFixedNumberOrRelativeDistance(x.Value)).ToArray() : 
						enumMembers.Where(x => !IsRelativeDistance(x.Value)).ToArray();
				}
			}
			catch { }

			// Reached when no boolean parameter was given or when anything above throws, for
			// example when value is not an EnumerationMember array.
			return value;
		}

		/// <summary>
		/// Repeats Convert's filtering for one rule, starting from true and narrowing. Example: a
		/// non-line-based X-axis layout from Start with relative distance allowed accepts
		/// FixedSpacing at the first step, then rejects it because it is neither fixed-number rule.
		/// </summary>
		public bool Allow(LayoutRule direction, bool allowsRelativeDistance)
		{
			var value = true;

			try
			{
				if ( _isLineBased && _isXAxis)
				{
					value = !IsFixedSpacing(direction) && !IsRelativeDistance(direction) && !IsFixedMaxSpacing(direction);
				}
				else if (!_isLineBased && _isXAxis)
				{
					if (_layoutDirection == LayoutDirection.Start || _layoutDirection == LayoutDirection.End)
					{
						value = IsFixedSpacing(direction) || IsFixedNumberAndFixedSpacing(direction);
					}
					else
						value = !IsFixedSpacing(direction);
				}
				else 
					value = !IsFixedSpacing(direction);

				if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() &&
					 _layoutDirection == LayoutDirection.StartEnd)
				{
					value = value && !IsFixedNumberAndFixedSpacing(direction);
				}


				// A bool argument always parses, so unlike in Convert the relative-distance step
				// is never skipped here.
				bool? rd = AllowRelativeDistance(allowsRelativeDistance);
				if (rd != null)
				{
					value = rd.Value ?  value && IsFixedNumberOrRelativeDistance(direction) :  value && !IsRelativeDistance(direction);
				}
			}
			catch { }

			return value;
		}

		public LayoutRule GetFirstAllowedValue(bool allowsRelativeDistance)
		{
			// Enum.GetValues returns members sorted by underlying value, so the lowest allowed
			// rule wins, and the fixed-number-and-fixed-distance rule is the fallback when none
			// pass.
			foreach (var x in Enum.GetValues(typeof(LayoutRule)).Cast<LayoutRule>())
			{
				if (Allow(x, allowsRelativeDistance))
					return x;
			}

			return LayoutRule.fixednumberAndfixeddistance;
		}

		/// <summary>
		/// Start and end is current not allowed for MEP
		/// </summary>
		public static bool IsAllowed(LayoutRule enu)
		{
			return SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
				? enu != LayoutRule.FixedSpacing
				: true;
		}

		public bool IsRelativeDistance(object argValue)
		{
			// Enum.TryParse matches names case-sensitively and also accepts numeric text; a null
			// argument throws, which Convert and Allow swallow.
			if (Enum.TryParse(argValue.ToString(), out LayoutRule val))
				return val == LayoutRule.FixedNumberAndRelativeToLength;
			return false;
		}

		public bool IsFixedNumberAndFixedSpacing(object argValue)
		{
			if (Enum.TryParse(argValue.ToString(), out LayoutRule val))
				return val == LayoutRule.fixednumberAndfixeddistance;
			return false;
		}


		public bool IsFixedSpacing(object argValue)
		{
			if (Enum.TryParse(argValue.ToString(), out LayoutRule val))
				return val == LayoutRule.FixedSpacing;

			return false;
		}

		public bool IsFixedMaxSpacing(object argValue)
		{
			if (Enum.TryParse(argValue.ToString(), out LayoutRule val))
				return val == LayoutRule.fixedmaxdistance;

			return false;
		}

		public bool IsFixedNumberOrRelativeDistance(object argValue)
		{
			if (Enum.TryParse(argValue.ToString(), out LayoutRule val))
				return  val == LayoutRule.FixedNumberAndRelativeToLength || val == LayoutRule.fixednumberAndfixeddistance;
			return false;
		}

		

		private static bool? AllowRelativeDistance(object parameter)
		{
			// bool.TryParse ignores case, so "True" and "false" both work; anything else, or null,
			// gives null.
			return parameter != null && bool.TryParse(parameter.ToString(), out bool b) ? (bool?)b : null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
