/*
 * Wraps one layer for configuration use. It keeps the source layer and a key built from the
 * material id and the two core-position flags, and that key prefixes the entries of DicNames.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	public class HostObjectLayerForConfig : HostObjectLayerVm
	{
		[XmlIgnore]
		public CompoundStructureLayerInfo? MainLayer { get; set; }

		public NamesInDictionary DicNames = new NamesInDictionary();

		public int ZaltezaLayerNumber { get; set; } = -99;

		public HostObjectLayerForConfig()
		{
		}

		private HostObjectLayerForConfig(CompoundStructureLayerInfo csl, Material mat, ElementId materialId)
			: base(csl, mat)
		{
			DicNames.AddPreffix(GetLayerGuid(csl, materialId));
		}

		/// <summary>
		/// For example, material id 345 on a layer with IsExteriorFromCore true and
		/// IsInCoreBoundary false gives "345TrueFalse". A null layer or id gives an empty string.
		/// </summary>
		public static string GetLayerGuid(CompoundStructureLayerInfo? csl, ElementId? materialId)
		{
			if (csl == null || materialId == null)
			{
				return string.Empty;
			}
			return materialId.IntOrLong().ToString() + csl.IsExteriorFromCore.ToString() + csl.IsInCoreBoundary.ToString();
		}

		public HostObjectLayerForConfig(Document doc, CompoundStructureLayerInfo csl)
			: this(csl, CollectorUtils.GetElement(doc, csl.Layer.MaterialId) as Material, csl.Layer.MaterialId)
		{
			MainLayer = csl;
			InitThickness(doc, csl);
		}

		/// <summary>
		/// Returns 0 when no MainLayer is attached, as after the parameterless constructor.
		/// </summary>
		public double GetCurrentLayerWidth()
		{
			if (MainLayer?.Layer != null)
			{
				return MainLayer.Layer.Width;
			}
			return 0.0;
		}
	}
}
