/*
 * LayerComparer decides whether two layer descriptions point to the same compound-structure layer.
 * Each overload first matches on material id plus the exterior-from-core and in-core-boundary
 * flags. Three of the four then fall back to equal non-blank material names under the same flags.
 * Any exception is caught and reported as false. HostObjectLayerConfigVM.FindInType calls the
 * overload that takes a config VM and a layer info, and takes the first layer that matches.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CompoundStructureExtensions.Classes;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	public class LayerComparer
	{
		/// <summary>
		/// Both rows and both PersistedMaterial objects must be non-null, or the result is false
		/// without any comparison.
		/// </summary>
		public static bool IsEqual(HostObjectLayerForConfig? x, HostObjectLayerForConfig? layerConfig)
		{
			try
			{
				if (x != null && layerConfig != null && x.PersistedMaterial != null && layerConfig.PersistedMaterial != null)
				{
					// Material id plus both position flags must all agree. Otherwise equal
					// non-blank names count as a match, on the same side of the core only.
					if (x.PersistedMaterial.MaterialElementId == layerConfig.PersistedMaterial.MaterialElementId && x.IsExteriorFromCore == layerConfig.IsExteriorFromCore && layerConfig.IsInCoreBoundary == x.IsInCoreBoundary)
					{
						return true;
					}
					if (x.IsExteriorFromCore == layerConfig.IsExteriorFromCore && layerConfig.IsInCoreBoundary == x.IsInCoreBoundary && !string.IsNullOrWhiteSpace(x.PersistedMaterial.Name) && !string.IsNullOrWhiteSpace(layerConfig.PersistedMaterial.Name) && x.PersistedMaterial.Name == layerConfig.PersistedMaterial.Name)
					{
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// The name on the layer side is read from the document through GetMaterialName and
		/// compared with the name stored in the row's PersistedMaterial. A null csl or csl.Layer
		/// gives false.
		/// </summary>
		public static bool IsEqual(Document doc, HostObjectLayerConfigVM? x, CompoundStructureLayerInfo? csl)
		{
			try
			{
				if (x != null && csl != null && csl.Layer != null)
				{
					// A null PersistedMaterial throws here and is reported as no match. The name
					// fallback requires the same position flags.
					if (csl.Layer.MaterialId == x.PersistedMaterial.MaterialElementId && csl.IsExteriorFromCore == x.IsExteriorFromCore && csl.IsInCoreBoundary == x.IsInCoreBoundary)
					{
						return true;
					}
					if (csl.IsExteriorFromCore == x.IsExteriorFromCore && csl.IsInCoreBoundary == x.IsInCoreBoundary)
					{
						string materialName = csl.GetMaterialName(doc);
						if (!string.IsNullOrWhiteSpace(x.PersistedMaterial.Name) && !string.IsNullOrWhiteSpace(materialName) && x.PersistedMaterial.Name == materialName)
						{
							return true;
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// This applies the same two rules as the config-VM overload, but to a
		/// HostObjectLayerForConfig row. A null PersistedMaterial throws here and ends as false.
		/// </summary>
		public static bool IsEqual(Document doc, HostObjectLayerForConfig? x, CompoundStructureLayerInfo? csl)
		{
			try
			{
				if (x != null)
				{
					if (csl?.Layer != null)
					{
						if (csl.Layer.MaterialId == x.PersistedMaterial.MaterialElementId && csl.IsExteriorFromCore == x.IsExteriorFromCore && csl.IsInCoreBoundary == x.IsInCoreBoundary)
						{
							return true;
						}
						if (csl.IsExteriorFromCore == x.IsExteriorFromCore && csl.IsInCoreBoundary == x.IsInCoreBoundary)
						{
							string materialName = csl.GetMaterialName(doc);
							if (!string.IsNullOrWhiteSpace(x.PersistedMaterial.Name) && !string.IsNullOrWhiteSpace(materialName) && x.PersistedMaterial.Name == materialName)
							{
								return true;
							}
						}
					}
				}
			}
			catch
			{
			}
			// This is reached when neither rule matched, when an input was null, or when a
			// comparison threw.
			return false;
		}

		/// <summary>
		/// A null Layer on either input throws inside the try and ends as false.
		/// </summary>
		internal static bool IsEqual(Document doc, CompoundStructureLayerInfo? csl1, CompoundStructureLayerInfo? csl2)
		{
			try
			{
				// Layers match on material id and position only, with no name fallback.
				if (csl1 != null && csl2 != null && csl1.Layer.MaterialId == csl2.Layer.MaterialId && csl1.IsExteriorFromCore == csl2.IsExteriorFromCore && csl1.IsInCoreBoundary == csl2.IsInCoreBoundary)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}
	}
}
