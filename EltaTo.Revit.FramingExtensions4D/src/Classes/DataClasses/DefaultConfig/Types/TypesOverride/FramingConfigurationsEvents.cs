/*
 * Static hooks that the framing operation calls to apply level-based type overrides, first to a
 * frame configuration and then to each opening's settings. Each hook looks up the override
 * settings linked to the frame configuration in the document's repository. Only when those
 * settings are active does it run a FrameOverrideApplicator with a new LevelEvaluator.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
	public class FramingConfigurationsEvents
	{
		/// <summary>
		/// Returns the overridden clone, or the same instance that was passed in when no active
		/// settings are linked.
		/// </summary>
		public static FrameConfigurationInfo OnFrameConfigurationPreparingForFrameOperation(FrameConfigurationInfo frameConfiguration, Element host)
		{
			var overrideSettings = GetOverrideSettings(host,
				new ConfigurationNameAndGuid(frameConfiguration));
			bool overridesActive = overrideSettings?.Active ?? false;
			if (overridesActive)
				return new FrameOverrideApplicator(host, new LevelEvaluator(host.Document), overrideSettings)
					.ApplyOverrides(frameConfiguration);

			return frameConfiguration;
		}

		public static void OnFramingOperationOpeningsPrepared(TotalFrame frame, FramingHost frameHost, FrameConfigurationInfo frameConfiguration)
		{
			try
			{
				// Overrides are written into each opening's settings before InitOpening rebuilds
				// the opening from them; InitOpening runs whether or not overrides apply, and an
				// exception ends the loop for the remaining openings.
				foreach (var opening in frame.FrameOpenings)
				{
					// Settings are looked up by the frame configuration, not by the opening's own
					// configuration, and the frame host's parent supplies the levels.
					OnOpeningConfigurationPreparingForFrameOperation(opening.OpeningSettings, frameHost?.ParentHost,
						frameConfiguration);
					
					opening.InitOpening(frame, opening.OpeningSettings, frameHost.Document);
				}
			}
			catch
			{
				// ignored
			}
		}

		public static void OnOpeningConfigurationPreparingForFrameOperation(DefaultOpeningFrameInfoBase openingConfiguration, Element host, FrameConfigurationInfo frameConfiguration)
		{
			var overrideSettings = GetOverrideSettings(host,
				new ConfigurationNameAndGuid(frameConfiguration));
			bool overridesActive = overrideSettings?.Active ?? false;
			if (overridesActive)
				new FrameOverrideApplicator(host, new LevelEvaluator(host.Document), overrideSettings)
					.ApplyOverrides(openingConfiguration);
		}


		/// <summary>
		/// Returns the first repository entry whose linked configuration equals the name-and-GUID
		/// key, or null if nothing matches or the lookup throws, for example when host is null.
		/// </summary>
		private static FrameTypesOverrideSettings GetOverrideSettings(Element host, ConfigurationNameAndGuid frameConfiguration)
		{
			FrameTypesOverrideSettings frameTypesOverrideSettingsVm = null;
			try
			{
				frameTypesOverrideSettingsVm = FrameOverrideSettingsRepository.GetRepository(host.Document).Configurations
					.FirstOrDefault(x => x.Item?.LinkedConfiguration?.Configuration?.Equals(frameConfiguration) ?? false)?.Item;
			}
			catch
			{
				// ignored
			}

			return frameTypesOverrideSettingsVm;
		}
	}
}
