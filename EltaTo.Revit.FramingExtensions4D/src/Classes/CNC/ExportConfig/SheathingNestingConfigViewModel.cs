/*
 * View model that edits sheathing nesting settings and turns them back into a plain config. Create
 * copies a SheathingNestingConfig, or defaults when it is null, into bindable properties and picks
 * a material parameter from the supplied list. The browse command accepts a CSV path only after
 * the whole file loads as sheathing stock. GetNestingConfig builds a new config from the current
 * state, and each property setter goes through SetProperty so bound views are notified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.DTO;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

using Microsoft.Win32;

using static System.Windows.Forms.MessageBoxIcon;

public class SheathingNestingConfigViewModel : BindableBase
{
	#region Constructors

	private SheathingNestingConfigViewModel()
	{
	}
	
	#endregion
	
	#region Properties
	
	private string _sheathingStockFilePath;
	public string SheathingStockFilePath
	{
		get => _sheathingStockFilePath;
		set => SetProperty(ref _sheathingStockFilePath, value);
	}
	
	private bool _perform;
	public bool Perform
	{
		get => _perform;
		set => SetProperty(ref _perform, value);
	}
	
	private bool _interiorSheathingFlipped;
	public bool InteriorSheathingFlipped
	{
		get => _interiorSheathingFlipped;
		set => SetProperty(ref _interiorSheathingFlipped, value);
	}
	
	private bool _trimmingBetweenDifferentTypes;
	public bool TrimmingBetweenDifferentTypes
	{
		get => _trimmingBetweenDifferentTypes;
		set => SetProperty(ref _trimmingBetweenDifferentTypes, value);
	}
	
	private IParamInfo _selectedParameter;
	
	public IParamInfo SelectedParameter  
	{
		get => _selectedParameter;
		set => SetProperty(ref _selectedParameter, value);
	}
	
	private List<IParamInfo> _availableParameters;
	public List<IParamInfo> AvailableParameters
	{
		get => _availableParameters;
		set => SetProperty(ref _availableParameters, value);
	}
	
	public ICommand BrowseForSheathingStockCsvCommand
	{
		get => _browseForSheathingStockCsvCommand ??= new RelayCommand(ExecuteBrowseForSheathingStockCsvCommand);
		set => _browseForSheathingStockCsvCommand = value;
	}
	ICommand _browseForSheathingStockCsvCommand { get; set; }
	
	#endregion
	
	/// <summary>
	/// With a null config, Perform starts false, the flip and trimming flags start true and the
	/// path is empty.
	/// </summary>
	public static SheathingNestingConfigViewModel Create(SheathingNestingConfig config, List<IParamInfo> availableParameters)
	{
		var viewModel        = new SheathingNestingConfigViewModel()
		{
			Perform                       = config?.Perform?? false,
			InteriorSheathingFlipped      = config?.InteriorSheathingFlipped ?? true,
			TrimmingBetweenDifferentTypes = config?.TrimmingBetweenDifferentTypes ?? true,
			SheathingStockFilePath        = config?.SheathingStockFilePath ?? "",
			AvailableParameters           = availableParameters
		};
		
		// Picks the material parameter in falling priority: the Uid saved in the config, then two
		// fixed Uids, then a lower-cased name that equals, starts with or contains material, and
		// each step runs only while nothing has been found. With no saved or fixed match, a
		// parameter named Material Grade wins over Wood Material because StartsWith is tried
		// before Contains.
		var selectedParam = config == null? null : availableParameters.Find(p => p.Uid == config?.MaterialIdParam?.Guid);
		selectedParam ??= availableParameters.FirstOrDefault(x => x.Uid == "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500");
		selectedParam ??= availableParameters.FirstOrDefault(x => x.Uid == "DPART_MATERIAL_ID_PARAM-Instance--1--1001127");
		selectedParam ??= availableParameters.FirstOrDefault(x => x.Name.ToLower() == "material");
		selectedParam ??=  availableParameters.FirstOrDefault(x => x.Name.ToLower().StartsWith("material"));  
		selectedParam ??=  availableParameters.FirstOrDefault(x => x.Name.ToLower().Contains("material"));

		// Falls back to the first available parameter, or to null when the list is empty. A null
		// list makes the lookups above throw.
		viewModel.SelectedParameter = selectedParam ?? availableParameters.FirstOrDefault();
		return viewModel;
	}
	
	
	
	/// <summary>
	/// Cancelling the dialog changes nothing. A chosen file is accepted only if it loads as stock
	/// with both raw-panel and tongue-and-groove rows; otherwise a localized error is shown and the
	/// previous path is kept.
	/// </summary>
	private void ExecuteBrowseForSheathingStockCsvCommand(object obj)
	{
		OpenFileDialog openFile = new OpenFileDialog();
		openFile.Filter = "CSV files (*.csv)|*.csv";
		bool? res = openFile.ShowDialog();
		if (res == true)
		{
			var stock = SheathingNestingStock.CreateFromFile(openFile.FileName);
			if (stock == null)
			{
				Extentions.Utilities.MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageInvalidCsvFile"), Error,
					true, false);
				return;
			}
			
			SheathingStockFilePath = openFile.FileName;
		}
	}
	
	
	/// <summary>
	/// Stores the selected parameter's Uid as Guid and its NameSource as Name. With no selection
	/// both are null, but MaterialIdParam is still created.
	/// </summary>
	public SheathingNestingConfig GetNestingConfig()
	{
		return new SheathingNestingConfig()
		{
			SheathingStockFilePath        = SheathingStockFilePath,
			Perform                       = Perform,
			InteriorSheathingFlipped      = InteriorSheathingFlipped,
			TrimmingBetweenDifferentTypes = TrimmingBetweenDifferentTypes,
			MaterialIdParam = new EntryGuidAndName()
			{
				Guid = SelectedParameter?.Uid,
				Name = SelectedParameter?.NameSource
			}
		};
	}
}
