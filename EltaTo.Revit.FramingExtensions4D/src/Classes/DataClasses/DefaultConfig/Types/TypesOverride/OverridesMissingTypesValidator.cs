/*
 * Keeps the missing-types report in step with an override configuration's validity, and runs the
 * load-families and build-types actions from that report. ConfigurationChanged filters the shared
 * FramingMissingTypesErrorLoger log down to the configuration's GUID. When nothing unresolved
 * remains, it closes the report and marks the configuration valid; otherwise it shows a report
 * limited to those entries. Refresh re-validates against the document and calls
 * ConfigurationChanged again. The two button handlers act on the entries kept from the last
 * report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
	public class OverridesMissingTypesValidator
	{
		private readonly Window _form;
		private readonly Lazy<LoadMissingTypesFromLibraryService> _familyLoader;
		private readonly BuildMissingTypesService _typesBuilder;
		private readonly WeakAction _closeParentForm;
		private readonly WeakAction _closeForm;
		private readonly Document _doc;
		/// <summary>
		/// Holds the filtered entries from the most recent report; both button handlers pass this
		/// list to their service.
		/// </summary>
		public List<AssemblyErrorLogItemFraming> _currentConfigurationLogItems = new List<AssemblyErrorLogItemFraming>();

		public OverridesMissingTypesValidator(Window form, Document doc, WeakAction closeParentForm = null, WeakAction closeForm = null)
		{
			_doc = doc;
			_closeForm = closeForm;
			_closeParentForm = closeParentForm;
			_form = form;
			// The loader is created on first use, so GlobalTransaction.Transaction is read at that
			// moment, not at construction.
			_familyLoader = new Lazy<LoadMissingTypesFromLibraryService>(
				() => new LoadMissingTypesFromLibraryService(doc, GlobalTransaction.Transaction));
			_typesBuilder = new BuildMissingTypesService(doc);
		}

		public void ConfigurationChanged(IXmlConfigurationBase config)
		{
			try
			{
				if (!config.IsValid)
				{
					var currentConfigurationLogItems = FramingMissingTypesErrorLoger.LogItems
						.Where(x => x != null && x.FramingUid == config.GUID).ToList();
					int rc = currentConfigurationLogItems.Count;
					// Entries resolved by a user selection on either TypeInfo or TypeInfo2 no
					// longer count as missing.
					currentConfigurationLogItems.RemoveAll(x => x.TypeInfo?.FixedByUserSelection != null);
					currentConfigurationLogItems.RemoveAll(x => x.TypeInfo2?.FixedByUserSelection != null);
					if (currentConfigurationLogItems.Count == 0)
					{
						FramingMissingTypesErrorLoger.CloseForm();
						config.IsValid = true;
						FramingMissingTypesErrorLoger.LogItems.RemoveAll(x =>x != null && x.FramingUid == config.GUID );
						// rc counts entries before the user-fixed ones are removed. Example: three
						// logged entries, all fixed by selection, show the message, while a
						// configuration with no entries at all is marked valid without a message.
						if (rc > 0)
							MessageBoxUtilities.ShowMessage1("All missing types fixed.",
								MessageBoxIcon.Warning, true, false);
						return;
					}

					// The global list is swapped for the filtered one only while the report is
					// built and shown, then restored so that other configurations' entries are
					// kept.
					var stored = FramingMissingTypesErrorLoger.LogItems;
					FramingMissingTypesErrorLoger.LogItems = currentConfigurationLogItems;
					_currentConfigurationLogItems = currentConfigurationLogItems;
					var form = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form, false, null);
					form.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
					form.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
					FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, ()=> Refresh(config), form);
					FramingMissingTypesErrorLoger.LogItems = stored;

				}
				else
				{
					FramingMissingTypesErrorLoger.CloseForm();
				}
			}
			catch
			{
				// ignored
			}
		}

		private void Refresh(IXmlConfigurationBase config)
		{
			if (config is FrameTypesOverrideSettings overrideConfig)
			{
				// Entries for this GUID are removed before IsAllTypesValid runs, so
				// ConfigurationChanged sees only what is logged after that point; configurations
				// of any other type are ignored.
				FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == config.GUID);

				overrideConfig.IsValid = overrideConfig.IsAllTypesValid(_doc);
				ConfigurationChanged(config);
			}

		}

		private void ButtonLoadFamiliesOnClick(object sender, RoutedEventArgs e)
		{
			try
			{
				_familyLoader.Value.Load(_currentConfigurationLogItems);
				// Either close action may be absent; the child form closes before the parent.
				_closeForm?.Execute();
				_closeParentForm?.Execute();
			}
			catch
			{
				// ignored
			}
		}

		private void ButtonBuildTypesOnClick(object sender, RoutedEventArgs e)
		{
			try
			{
				_typesBuilder.Build(_currentConfigurationLogItems);
				_closeForm?.Execute();
				_closeParentForm?.Execute();
			}
			catch
			{
				// ignored
			}
		}
	}
}
