/*
 * Drives the framing window when it edits the configuration of one existing opening. The
 * constructor hides the configuration-type selector and builds a repository for the opening type,
 * using the frame's stud block when a frame is given. It renames the repository's default entry to
 * the instance configuration's name, then initializes the base manager and adds a single save item
 * to the options menu. When configurations are read from disk, AfterReadFromDirectory adds the
 * opening's own configuration to the front of the list if no entry has the same GUID.
 */
using System.Linq;
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Wpf.Styles.CustomTemplates.Menus;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;

public class FrameInfoOpeningConfigManagerModifyOpening : XMConfigurationManagerBaseW<FrameInfoOpeningConfig>, ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
{
	#region Fields

	private readonly FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> _repo;
	private readonly FrameInfoOpeningConfig _currenInstanceConfig;
	private readonly TotalFrame _frame;
	private readonly FrameOpening _frameOpening;

	#endregion

	#region Constructors

	public FrameInfoOpeningConfigManagerModifyOpening(FrameInfoOpeningConfig currenInstanceConfig, FrameOpening frameOpening, TotalFrame frame,
		IBindCondigurationToFramingWindow bindConfigToWindowImpl, FrameConfigurationData confData, MainWindow form, Document doc, string activateConfiguration, StructuralMaterialType mt, BeamTypesCahce beamCache)
		: base(form, doc, bindConfigToWindowImpl)
	{
		form.cbConfigType.Visibility = Visibility.Collapsed;
		form.labelConfigType.Visibility = Visibility.Collapsed;
		_frame = frame;
		_frameOpening = frameOpening;
		_currenInstanceConfig = currenInstanceConfig;
		// The stud block is looked up only when a frame exists; without a frame the repository
		// receives null.
		_repo = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
			FrameInfoOpeningConfig.GetPath(confData, readMode: true),
			frame != null ? ElementBlockUtils.GetStudBlock(frame) : null,
			mt, 
			beamCache,
			confData.OpeningType,
			true);
		// Must run before Initalize, because the repository is handed to the base class there and
		// its default entry should already carry the instance configuration's name.
		_repo.DefaultConfigInfo.ConfigurationName = _currenInstanceConfig.ConfigurationName;

		Initalize(confData, activateConfiguration, _repo);

		SetMenuOptions();
	}

	#endregion

	#region Methods

	void SetMenuOptions()
	{
		Window.MoreOptionsMenuMain.Visibility = Visibility.Visible;
		// Clearing first leaves the save entry as the only item in the menu.
		Window.MoreOptionsMenuMain.Items.Clear();

		MoreOptionsMenuItem saveOpeningConfigItem = new MoreOptionsMenuItem
		{
			Content = Ac.Mui.Localization.GetString("labelSaveOpeningConfig", "Save Opening Configuration"),
		};

		// The order matters: the window's edits are persisted to the document first, then applied
		// to the opening, and only then saved from the frame.
		saveOpeningConfigItem.Click += (sender, args) =>
		{
			Window.WPF.PersistOpeningFromModifyOpeningConfigs(Doc);
			FrameOpeningSettingsApplier.ApplyDefault(_frameOpening, _currenInstanceConfig, Doc, _frame);
			MultiHostMiscServices.SaveOpeningConfigFromFrame(_frame, _frameOpening);
		};

		Window.MoreOptionsMenuMain.Items.Add(saveOpeningConfigItem);
	}

	public void RefreshControls(StructuralMaterialType mt)
	{
		try
		{
			// The material type is set before Reload so the reload reads types for the new
			// material; an exception from either step is discarded and not passed to the caller.
			_repo.CurrentMaterialType = mt;
			Reload();
		}
		catch
		{
		}
	}

	protected override void PersistDefault()
	{
	}
	#endregion

	public override void AfterReadFromDirectory(System.Collections.Generic.List<FrameInfoOpeningConfig> configs)
	{
		// A null list is left untouched. A configuration that is already listed by GUID is not
		// inserted again, and a missing one goes to index 0 so it appears first.
		if (configs != null && configs.Any(x=>x.GUID == _currenInstanceConfig.GUID) == false)
		{
			configs.Insert(0, _currenInstanceConfig);
		}
	}
}
