/*
 * Keeps the display and persistence data for one compound-structure layer: function name, index,
 * material, thickness as text and as a number, and where the layer lies relative to the core. Init
 * copies these from a CompoundStructureLayerInfo, InitMaterial decides which material record to
 * keep, and InitThickness turns the width into the document's visible units. Dummy layers, whose
 * material id is a dummy curtain-wall or external-layer id, keep only that id and are the only
 * layers whose thickness is editable. Exceptions in these steps are swallowed, so fields may stay
 * at their defaults.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Revit.FramingExtensions4D.LayerPersistence;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	public class HostObjectLayerVm : IHostObjectLayerInfo
	{
		private string _function;

		private int _number;

		private string _material;

		private string _thickness;

		private bool _IsInCoreBoundary;

		private bool _isPreCoreBoundary;

		private double _layerThickness;

		private PersistableMaterial _persistedMaterial;

		public bool IsInCoreBoundary
		{
			get
			{
				return _IsInCoreBoundary;
			}
			set
			{
				_IsInCoreBoundary = value;
			}
		}

		public bool IsExteriorFromCore
		{
			get
			{
				return _isPreCoreBoundary;
			}
			set
			{
				_isPreCoreBoundary = value;
			}
		}

		public PersistableMaterial PersistedMaterial
		{
			get
			{
				return _persistedMaterial;
			}
			set
			{
				_persistedMaterial = value;
			}
		}

		public string Function
		{
			get
			{
				return _function;
			}
			set
			{
				_function = value;
			}
		}

		public int Number
		{
			get
			{
				return _number;
			}
			set
			{
				_number = value;
			}
		}

		public string Material
		{
			get
			{
				return _material;
			}
			set
			{
				_material = value;
			}
		}

		public string Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				_thickness = value;
			}
		}

		public double LayerThicknes
		{
			get
			{
				return _layerThickness;
			}
			set
			{
				_layerThickness = value;
			}
		}

		[XmlIgnore]
		public bool LayerThicknessIsReadOnly
		{
			get
			{
				// A null PersistedMaterial also counts as read-only.
				if (PersistedMaterial != null && (CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(PersistedMaterial.MaterialElementId) || CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(PersistedMaterial.MaterialElementId)))
				{
					return false;
				}
				return true;
			}
		}

		[XmlIgnore]
		public bool LayerIsDummy => !LayerThicknessIsReadOnly;

		/// <summary>
		/// Width in Revit internal units, or -1 until InitThickness succeeds.
		/// </summary>
		[XmlIgnore]
		public double ThickensApi = -1.0;

		public HostObjectLayerVm()
		{
		}

		public HostObjectLayerVm(CompoundStructureLayerInfo csl, Material mat)
		{
			Init(csl, mat);
		}

		public void Init(CompoundStructureLayerInfo csl, Material mat)
		{
			IsExteriorFromCore = csl.IsExteriorFromCore;
			IsInCoreBoundary = csl.IsInCoreBoundary;
			// At this point Thickness holds the raw width as text; InitThickness replaces it with
			// a unit-converted string only when a material is present.
			Init(csl, mat, csl.Layer.Function.ToString(), csl.LayerIndex, csl.Layer.Width.ToString(), csl.Layer.MaterialId);
			try
			{
				if (mat != null)
				{
					InitThickness(mat.Document, csl);
				}
			}
			catch
			{
			}
		}

		private void Init(CompoundStructureLayerInfo csl, Material? mat, string function, int number, string thickness, ElementId materialId)
		{
			InitMaterial(mat, materialId, csl);
			_function = function;
			_number = number;
			_thickness = thickness;
		}

		public void InitMaterial(Material? mat, ElementId materialId, CompoundStructureLayerInfo csl)
		{
			try
			{
				// This record is tried first for any mat; for dummy ids the branch below replaces
				// it with an id-only record.
				PersistedMaterial = new PersistableMaterial(mat);
			}
			catch
			{
			}
			try
			{
				if (mat == null)
				{
					if (CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(materialId) || CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(materialId))
					{
						PersistedMaterial = new PersistableMaterial
						{
							Id = materialId.IntOrLong()
						};
					}
				}
				// A layer whose real material id did not resolve still records its width in
				// LayerThicknes.
				if (mat == null && !CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(materialId) && !CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(materialId) && csl != null && csl.Layer != null)
				{
					LayerThicknes = csl.Layer.Width;
				}
			}
			catch
			{
			}
		}

		protected void InitThickness(Document doc, CompoundStructureLayerInfo csl)
		{
			try
			{
				// ThickensApi is set before the unit conversion, so it keeps the width even if the
				// conversion throws. LayerThicknes, by contrast, is left unchanged for dummy
				// layers.
				ThickensApi = csl.Layer.Width;
				Thickness = MyUnit.ConvertLengthFromApiToVisibleStringValue(csl.Layer.Width, doc);
				if (csl.Layer != null && !CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(csl.Layer.MaterialId) && !CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(csl.Layer.MaterialId))
				{
					LayerThicknes = csl.Layer.Width;
				}
			}
			catch
			{
			}
		}
	}
}
