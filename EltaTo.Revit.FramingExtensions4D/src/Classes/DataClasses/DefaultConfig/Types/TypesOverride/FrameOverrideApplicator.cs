/*
 * Rewrites framing element types in a frame or opening configuration according to override rules
 * bounded by levels. The constructor reads the host's level once, and Passes compares it with each
 * rule's level range as resolved by the LevelEvaluator. For a frame configuration, the public
 * entry point works on an XML clone. It returns the original if overrides are off or anything
 * throws. The opening entry point edits the object it is given. Both paths run the horizontal
 * group before the vertical group. Each passing rule gets its blocks from
 * ElementBlockUtils.GetBlocks and calls OverrideType and OverrideDepthByCore on each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.Persistance;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
	public class FrameOverrideApplicator
	{
		private readonly Element _host;
		private readonly LevelEvaluator _levelEvaluator;
		/// <summary>
		/// Read once at construction, so every Passes call compares against the same level; a null
		/// level makes any compared side throw inside Passes, which then returns false.
		/// </summary>
		private readonly Level _hostLevel;
		private readonly FrameTypesOverrideSettings _overrides;

		public FrameOverrideApplicator(Element host, LevelEvaluator levelEvaluator, FrameTypesOverrideSettings overrides)
		{
			_overrides = overrides;
			_host = host;
			_levelEvaluator = levelEvaluator;
			_hostLevel = host.GetLevel();
		}

		/// <summary>
		/// Apply overrides by frame configuration
		/// </summary>
		public FrameConfigurationInfo ApplyOverrides( FrameConfigurationInfo framingConfiguration)
		{
			try
			{
				var overridesActive = _overrides?.Active ?? false;
				if (overridesActive)
				{
					// Cloning leaves the caller's configuration untouched, and that configuration
					// is what gets returned on the inactive and exception paths.
					var frameConfiguration = framingConfiguration.CloneXML();
					// The chained assignment clears all three UseForAllFramingElements flags, on
					// the copy only.
					frameConfiguration.DefaultCommonFramingSettings.UseForAllFramingElementsStud =
						frameConfiguration
							.DefaultCommonFramingSettings.UseForAllFramingElementsPlate =
								frameConfiguration.DefaultCommonFramingSettings.UseForAllFramingElements = false;
					
					// Horizontal runs before Vertical, so when both groups reach the same blocks,
					// the vertical type is written last.
					ApplyOverrides(frameConfiguration, _overrides.Horizontal, FrameTypesOverrideSettingsVm.GetHorizontal());
					ApplyOverrides(frameConfiguration, _overrides.Vertical, FrameTypesOverrideSettingsVm.GetVertical());
					return frameConfiguration;
				}
			}
			catch
			{
				// ignored
			}

			return framingConfiguration;
		}

		private void ApplyOverrides(DefaultFrameInfo framingConfiguration,
			FrameElementTypeOverridesGroup<PersistableElement> overridesGroup, IEnumerable<StudType> globalElementTypes)
		{
			try
			{
				if ((overridesGroup?.Active ?? false) && overridesGroup.Overrides != null)
				{
					foreach (var frameTypeOverride in overridesGroup.Overrides.Where(x => x?.Active ?? false))
					{
						if (frameTypeOverride?.Active ?? false)
						{
							// Items are applied in list order, so a later passing item calls
							// OverrideType again on blocks an earlier item already changed.
							foreach (var item in frameTypeOverride.Overrides)
							{
								if (Passes(item.Preconditions))
								{
									// ByMemberType limits a rule to blocks of its own
									// FrameElementType; any other mode applies the item's type to
									// every stud type in the group's global list.
									if (_overrides.OverrideType == OverrideType.ByMemberType)
										ApplyOverride(framingConfiguration, frameTypeOverride.FrameElementType,
											item.Type);
									else
									{
										foreach (var type in globalElementTypes)
										{
											ApplyOverride(framingConfiguration, type, item.Type);
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				// Passed on so the public overload returns the original configuration.
				throw;
			}
		}

		/// <summary>
		/// Unlike the frame overload, this edits openingConfiguration in place and returns nothing;
		/// because the private overload swallows its own exceptions, a failure in the horizontal
		/// group does not stop the vertical group, and rules already applied stay applied.
		/// </summary>
		public void ApplyOverrides(DefaultOpeningFrameInfoBase openingConfiguration)
		{
			try
			{
				var overridesActive = _overrides?.Active ?? false;
				if (overridesActive)
				{
					ApplyOverrides(openingConfiguration, _overrides.Horizontal, FrameTypesOverrideSettingsVm.GetHorizontal());
					ApplyOverrides(openingConfiguration, _overrides.Vertical, FrameTypesOverrideSettingsVm.GetVertical());
				}
			}
			catch
			{
				// ignored
			}
		}

		private void ApplyOverrides(DefaultOpeningFrameInfoBase openingConfiguration,
			FrameElementTypeOverridesGroup<PersistableElement> overridesGroup, IEnumerable<StudType> globalElementTypes)
		{
			try
			{
				if ((overridesGroup?.Active ?? false) && overridesGroup.Overrides != null)
				{
					foreach (var frameTypeOverride in overridesGroup.Overrides.Where(x => x?.Active ?? false))
					{
						if (frameTypeOverride?.Active ?? false)
						{
							foreach (var item in frameTypeOverride.Overrides)
							{
								if (Passes(item.Preconditions))
								{
									if (_overrides.OverrideType == OverrideType.ByMemberType)
										ApplyOverride(openingConfiguration, frameTypeOverride.FrameElementType,
											item.Type);
									else
									{
										foreach (var type in globalElementTypes)
										{
											ApplyOverride(openingConfiguration, type, item.Type);
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				// ignored
			}
		}



		private void ApplyOverride(DefaultOpeningFrameInfoBase framingConfiguration, StudType frameElementType, SerializedTypeByDepth type)
		{
			// A null configuration, or a null block list from GetBlocks, makes this call do
			// nothing.
			var blocks = framingConfiguration != null
				? ElementBlockUtils.GetBlocks(framingConfiguration, frameElementType)
				: null;
			if (blocks != null)
			{
				foreach (var block in blocks)
				{
					block.OverrideType(type);
					block.OverrideDepthByCore(type.IsDepthDefinedByExternalSources);
				}
			}
		}

		/// <summary>
		/// True when the host level lies inside the rule's range; a MostLowest From or MostTop To
		/// switches off that side's comparison. Example: From = MostLowest and To = MostTop returns
		/// true for any host without reading elevations. Any exception, such as a null range or a
		/// null host level on a compared side, returns false so the rule is skipped.
		/// </summary>
		private bool Passes(RangeItem<PersistableElement> levelsRange)
		{
			try
			{
				var fromLevel = _levelEvaluator.Provide(levelsRange.From);
				var toLevel = _levelEvaluator.Provide(levelsRange.To);
				var fromIsNotLowest = !LevelType.MostLowest.GetPersistableElementRepresentation()
					.Equals(levelsRange.From);
				var toIsNotTop = !LevelType.MostTop.GetPersistableElementRepresentation()
					.Equals(levelsRange.To);
				var passesFrom = fromIsNotLowest
					? _hostLevel.Elevation.IsMoreOrEqual(fromLevel?.Elevation)
					: true;
				var passesTo = toIsNotTop ? _hostLevel.Elevation.IsLessAndNotEqual(toLevel?.Elevation) : true;
				return passesFrom && passesTo;
			}
			catch
			{
				// ignored
			}

			return false;
		}


		/// <summary>
		/// Same block lookup and override as the opening variant, applied to a frame configuration.
		/// </summary>
		private void ApplyOverride(DefaultFrameInfo framingConfiguration, StudType frameElementType, SerializedTypeByDepth type)
		{
			var blocks = framingConfiguration != null
				? ElementBlockUtils.GetBlocks(framingConfiguration, frameElementType)
				: null;
			if (blocks != null)
			{
				foreach (var block in blocks)
				{
					block.OverrideType(type);
					block.OverrideDepthByCore(type.IsDepthDefinedByExternalSources);
				}
			}
		}
	}
}
