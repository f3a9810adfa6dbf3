/*
 * Holds the settings a framing configuration attaches to one compound-structure layer: the framing
 * layer type, linked framing and sheathing configuration names and ids, frame material and part
 * flags, on top of the layer fields kept by HostObjectLayerVm. Init reads a
 * CompoundStructureLayerInfo and the document to fill defaults. Several getters fill unset fields
 * lazily from FramingLayerType and cache the result, so FramingLayerType should be set before they
 * are first read. Changes reach listeners through the PropertyChanged event and through the
 * opPropertyCahnged and before-change delegates, which only some setters raise. Members marked
 * XmlIgnore are runtime-only and are not written by XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.PartCsvExport;
using EltaTo.Revit.FramingExtensions4D.LayerPersistence;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities.Extensions;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	public class HostObjectLayerConfigVM : HostObjectLayerVm, INotifyPropertyChanged
	{
		private string _configurationName = EnumHellper.GetDescription(Config.ConfigurationType.NONE);

		private string _configurationGUID = "";

		private FrameLayerType _framingLayerType;

		private PersistableMaterial _frameMaterial;

		private bool _isReadOnly;

		private bool _isRowVisible = true;

		private bool _createWall = true;

		private bool _isMaterialReadOnly;

		/// <summary>
		/// Null means the value is not chosen yet; the getter then derives a value and stores it.
		/// </summary>
		private string _sheathingConfigurationName;

		private string _sheathingConfigurationGUID;

		[XmlIgnore]
		public CompoundStructureLayerInfo TmpLayerInfo;

		[XmlIgnore]
		public Action<string> opPropertyCahnged;

		[XmlIgnore]
		public Action<string, string> beforeConfigurationNameChange;

		[XmlIgnore]
		public Action<string, string> beforeSheathingConfigurationNameChange;

		/// <summary>
		/// Set by OnConfigurationNameChanged when the new name equals the NONE description.
		/// </summary>
		[XmlIgnore]
		public bool ConfigurationWasSetToNoneByUserInUiSession;

		[XmlIgnore]
		public bool SheathingConfigurationWasSetToNoneByUserInUiSession;

		private bool _framePart;

		private bool _splitSheathingByThisLayer;

		private bool? _hidePartsOfThisLayer;

		private bool? _allowToSplitParts;

		public ExportPartType PartExportType { get; set; }

		public bool IsMaterialReadOnly
		{
			get
			{
				return _isMaterialReadOnly;
			}
			set
			{
				_isMaterialReadOnly = value;
			}
		}

		[XmlIgnore]
		public bool IsRowVisible
		{
			get
			{
				return _isRowVisible;
			}
			set
			{
				_isRowVisible = value;
			}
		}

		public string ConfigurationGUID
		{
			get
			{
				return _configurationGUID;
			}
			set
			{
				_configurationGUID = value;
			}
		}

		public string ConfigurationName
		{
			get
			{
				return _configurationName;
			}
			set
			{
				// A null name is stored as the literal "-- None --". The before-callback sees the
				// old and new values before the field changes, and only then are both change
				// channels raised.
				if (value == null)
				{
					value = "-- None --";
				}
				beforeConfigurationNameChange?.Invoke(_configurationName, value);
				_configurationName = value;
				opPropertyCahnged?.Invoke("ConfigurationName");
				OnPropertyChanged("ConfigurationName");
			}
		}

		public string SheathingConfigurationName
		{
			get
			{
				// The first read fixes the value: a sheathing layer copies ConfigurationName, and
				// any other layer gets the NONE description. Once the value is cached, later
				// changes to ConfigurationName or FramingLayerType no longer reach it.
				if (_sheathingConfigurationName == null)
				{
					if (FrameLayerTypeUtils.IsSheathing(FramingLayerType))
					{
						_sheathingConfigurationName = ConfigurationName;
					}
					else
					{
						_sheathingConfigurationName = EnumHellper.GetDescription(Config.ConfigurationType.NONE);
					}
				}
				return _sheathingConfigurationName;
			}
			set
			{
				// Unlike ConfigurationName, a null is stored as is, so the next get derives the
				// default again.
				beforeSheathingConfigurationNameChange?.Invoke(_sheathingConfigurationName, value);
				_sheathingConfigurationName = value;
				opPropertyCahnged?.Invoke("SheathingConfigurationName");
				OnPropertyChanged("SheathingConfigurationName");
			}
		}

		public string SheathingConfigurationGUID
		{
			get
			{
				// Uses the same lazy default as SheathingConfigurationName, taking
				// ConfigurationGUID for sheathing layers and an empty string otherwise. The setter
				// raises only opPropertyCahnged, not PropertyChanged.
				if (_sheathingConfigurationGUID == null)
				{
					if (FrameLayerTypeUtils.IsSheathing(FramingLayerType))
					{
						_sheathingConfigurationGUID = ConfigurationGUID;
					}
					else
					{
						_sheathingConfigurationGUID = "";
					}
				}
				return _sheathingConfigurationGUID;
			}
			set
			{
				_sheathingConfigurationGUID = value;
				if (opPropertyCahnged != null)
				{
					opPropertyCahnged("SheathingConfigurationGUID");
				}
			}
		}

		public FrameLayerType FramingLayerType
		{
			get
			{
				return _framingLayerType;
			}
			set
			{
				_framingLayerType = value;
				OnPropertyChanged("FramingLayerType");
				// IsSplitSheathingByThisLayerEnabled depends only on LayerIsDummy, but it is
				// announced here too, so bound views refresh it together with the type.
				OnPropertyChanged("IsSplitSheathingByThisLayerEnabled");
			}
		}

		public bool IsReadOnly
		{
			get
			{
				// The getter returns false whatever the setter or Init stores in _isReadOnly. As a
				// result IsFramingConfigurationEnabled reads false, and both IsFramePartEnabled
				// and IsSheatingConfigurationEnabled reduce to LayerIsDummy.
				return false;
			}
			set
			{
				_isReadOnly = value;
			}
		}

		public PersistableMaterial FrameMaterial
		{
			get
			{
				return _frameMaterial;
			}
			set
			{
				_frameMaterial = value;
			}
		}

		public bool CreateWall
		{
			get
			{
				return _createWall;
			}
			set
			{
				_createWall = value;
				OnPropertyChanged("CreateWall");
			}
		}

		public bool FramePart
		{
			get
			{
				// Without SMART_WALLS, a sheathing layer forces the stored field to false, and it
				// stays false even if the type changes later.
				if (!GLOBAL_STATE.SMART_WALLS && FrameLayerTypeUtils.IsSheathing(FramingLayerType))
				{
					_framePart = false;
				}
				return _framePart;
			}
			set
			{
				_framePart = value;
				OnPropertyChanged("FramePart");
			}
		}

		public bool SplitSheathingByThisLayer
		{
			get
			{
				return _splitSheathingByThisLayer;
			}
			set
			{
				_splitSheathingByThisLayer = value;
			}
		}

		[XmlIgnore]
		public bool IsSplitSheathingByThisLayerEnabled => !base.LayerIsDummy;

		[XmlIgnore]
		public bool IsFramePartEnabled => !IsFramingConfigurationEnabled && base.LayerIsDummy;

		[XmlIgnore]
		public bool IsSheatingConfigurationEnabled => !IsReadOnly && base.LayerIsDummy;

		[XmlIgnore]
		public bool IsFramingConfigurationEnabled
		{
			get
			{
				if (GLOBAL_STATE.SMART_WALLS)
				{
					return false;
				}
				return IsReadOnly;
			}
		}

		[XmlElement(IsNullable = true)]
		public bool? HidePartsOfThisLayer
		{
			get
			{
				// Defaults to the inverse of AllowToSplitParts, which itself defaults to whether
				// the layer is sheathing. A Sheeting layer gets Allow true and Hide false, and a
				// Frame layer gets Allow false and Hide true. Both values are cached on first
				// read.
				if (!_hidePartsOfThisLayer.HasValue)
				{
					_hidePartsOfThisLayer = !AllowToSplitParts;
				}
				return _hidePartsOfThisLayer;
			}
			set
			{
				_hidePartsOfThisLayer = value;
			}
		}

		[XmlElement(IsNullable = true)]
		public bool? AllowToSplitParts
		{
			get
			{
				if (!_allowToSplitParts.HasValue)
				{
					_allowToSplitParts = FrameLayerTypeUtils.IsSheathing(FramingLayerType);
				}
				return _allowToSplitParts;
			}
			set
			{
				_allowToSplitParts = value;
			}
		}

		[XmlIgnore]
		public bool IsInCoreBoundary { get; set; }

		/// <summary>
		/// Starts as None, so neither configuration counts as variable; see IsFramingConfigVariable
		/// and IsSheathingPanelingConfigVariable.
		/// </summary>
		public VariableConfiguration ConfigurationLinkWithLayer { get; set; } = new VariableConfiguration
		{
			Category = EltaTo.Revit.FramingExtensions4D.Frame.Layers.ConfigurationLinkWithLayer.None
		};


		public event PropertyChangedEventHandler? PropertyChanged;

		public HostObjectLayerConfigVM()
		{
		}

		/// <summary>
		/// The base constructor first runs the layer Init with the resolved material. Init(doc,
		/// csl) then sets the configuration defaults and repeats that base Init.
		/// </summary>
		public HostObjectLayerConfigVM(Document doc, CompoundStructureLayerInfo csl, double width)
			: base(csl, CollectorUtils.GetElement(doc, csl.Layer.MaterialId) as Material)
		{
			Init(doc, csl);
		}

		public void Init(Document doc, CompoundStructureLayerInfo csl, List<PersistableMaterial>? allProjectMaterials = null)
		{
			// Any exception is swallowed, which leaves only the fields set up to that point.
			try
			{
				TmpLayerInfo = csl;
				// Only an unset type on a structural layer gets a default: Siding when
				// GLOBAL_STATE.IsConcreteTool() is true, Frame otherwise. IsEmptyLink treats
				// exactly these defaults as empty.
				if (FramingLayerType == FrameLayerType.INVALID && csl.Layer.Function == MaterialFunctionAssignment.Structure)
				{
					if (GLOBAL_STATE.IsConcreteTool())
					{
						FramingLayerType = FrameLayerType.Siding;
					}
					else
					{
						FramingLayerType = FrameLayerType.Frame;
					}
				}
				// Sets this class's own IsInCoreBoundary, which hides the base property; the base
				// Init below sets the base one.
				IsInCoreBoundary = csl.IsInCoreBoundary;
				Material val = CollectorUtils.GetElement(doc, csl.Layer.MaterialId) as Material;
				// The display name stays "by Category" unless the material id resolves to a
				// Material. Dummy curtain-wall or external-layer ids keep only the id in
				// PersistedMaterial, and any other unresolved id marks the layer read-only.
				Material = "by Category";
				if (val != null)
				{
					_isReadOnly = false;
					Material = val.Name;
					PersistedMaterial = new PersistableMaterial(val);
				}
				else if (CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(csl.Layer.MaterialId) || CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(csl.Layer.MaterialId))
				{
					PersistedMaterial = new PersistableMaterial
					{
						Id = csl.Layer.MaterialId.IntOrLong()
					};
				}
				else
				{
					_isReadOnly = true;
				}
				// Membrane layers with a real material id are read-only as well.
				if (!CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(csl.Layer.MaterialId) && !CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(csl.Layer.MaterialId) && csl.Layer.Function == MaterialFunctionAssignment.Membrane)
				{
					_isReadOnly = true;
				}
				// A frame material that is already present, such as one set before Init, is
				// refreshed from the document instead of replaced. A layer with a resolved
				// material is still reset to that material just below.
				if (FrameMaterial == null)
				{
					if (val != null)
					{
						FrameMaterial = new PersistableMaterial(val);
					}
					else
					{
						FrameMaterial = new PersistableMaterial(doc);
						FrameMaterial.Name = "by Category";
					}
				}
				else
				{
					FrameMaterial.FillMaterialInfo(doc, allProjectMaterials);
				}
				if (val != null)
				{
					FrameMaterial = new PersistableMaterial(val);
				}
				// Runs last, so the base fields, PersistedMaterial included, are set from the
				// layer again; the thickness is then converted to display units using doc.
				Init(csl, val);
				InitThickness(doc, csl);
			}
			catch
			{
			}
		}

		/// <summary>
		/// True when the type is unset, or when a structural layer still holds the default Init
		/// gives it. With the concrete tool, a structural Siding layer is empty while a structural
		/// Frame layer is not; outside the concrete tool the reverse holds. A non-structural Frame
		/// layer is never empty.
		/// </summary>
		public bool IsEmptyLink()
		{
			if (FramingLayerType != FrameLayerType.INVALID && TmpLayerInfo != null && TmpLayerInfo.Layer.Function == MaterialFunctionAssignment.Structure)
			{
				if (GLOBAL_STATE.IsConcreteTool())
				{
					if (FramingLayerType != FrameLayerType.Siding)
					{
						return FramingLayerType == FrameLayerType.INVALID;
					}
					return true;
				}
				if (FramingLayerType != FrameLayerType.Frame)
				{
					return FramingLayerType == FrameLayerType.INVALID;
				}
				return true;
			}
			return FramingLayerType == FrameLayerType.INVALID;
		}

		protected void OnPropertyChanged(string name)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Its signature matches beforeConfigurationNameChange, so it can serve as that callback;
		/// it records whether the new name is NONE.
		/// </summary>
		public void OnConfigurationNameChanged(string oldName, string newName)
		{
			ConfigurationWasSetToNoneByUserInUiSession = newName == EnumHellper.GetDescription(Config.ConfigurationType.NONE);
		}

		public void OnSheathingConfigurationNameChanged(string oldName, string newName)
		{
			SheathingConfigurationWasSetToNoneByUserInUiSession = newName == EnumHellper.GetDescription(Config.ConfigurationType.NONE);
		}

		public CompoundStructureLayerInfo? FindInType(HostObjAttributes frameHostType, int explicitLayerNumberToFind = -1)
		{
			try
			{
				return FindInType(HostObjectProfileUtilities.GetAllLayers(frameHostType), frameHostType.Document, explicitLayerNumberToFind);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the first layer that LayerComparer.IsEqual matches with this object and stamps
		/// it with this layer's type description. A null list, no match or any exception gives
		/// null.
		/// </summary>
		public CompoundStructureLayerInfo? FindInType(List<CompoundStructureLayerInfo>? layers, Document doc, int explicitLayerNumberToFind = -1)
		{
			try
			{
				if (layers != null)
				{
					foreach (CompoundStructureLayerInfo item in layers)
					{
						if (LayerComparer.IsEqual(doc, this, item))
						{
							item.FrameLayerType = EnumHellper.GetDescription(FramingLayerType);
							return item;
						}
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		public bool HasSheathingConfigAssigned()
		{
			// Compares with the localized none-list text, falling back to "-- None --", not with
			// the NONE description used for the lazy default.
			return SheathingConfigurationName != Localization.GetString("globalListItemNone", "-- None --");
		}

		/// <summary>
		/// True for SheathingPaneling or Both.
		/// </summary>
		public bool IsSheathingPanelingConfigVariable()
		{
			if (ConfigurationLinkWithLayer.Category != EltaTo.Revit.FramingExtensions4D.Frame.Layers.ConfigurationLinkWithLayer.SheathingPaneling)
			{
				return ConfigurationLinkWithLayer.Category == EltaTo.Revit.FramingExtensions4D.Frame.Layers.ConfigurationLinkWithLayer.Both;
			}
			return true;
		}

		/// <summary>
		/// True for Frame or Both.
		/// </summary>
		public bool IsFramingConfigVariable()
		{
			if (ConfigurationLinkWithLayer.Category != EltaTo.Revit.FramingExtensions4D.Frame.Layers.ConfigurationLinkWithLayer.Frame)
			{
				return ConfigurationLinkWithLayer.Category == EltaTo.Revit.FramingExtensions4D.Frame.Layers.ConfigurationLinkWithLayer.Both;
			}
			return true;
		}
	}
}
