using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.LayerPersistence
{
	/// <summary>
	/// A material kept in settings by its id and name, so a layer's material can be found again
	/// in the project after reading back.
	/// </summary>
	public class PersistableMaterial
	{
		public PersistableMaterial()
		{
		}

		public PersistableMaterial(Material material)
		{
			if (material != null)
			{
				Id = material.Id.IntOrLong();
				Name = material.Name;
			}
		}

		/// <summary>
		/// No material of the project: the members take their category's material.
		/// </summary>
		public PersistableMaterial(Document doc)
		{
			Id = ElementId.InvalidElementId.IntOrLong();
		}

		public long Id { get; set; } = ElementId.InvalidElementId.IntOrLong();

		public string Name { get; set; }

		[XmlIgnore]
		public ElementId MaterialElementId => new ElementId(Id);

		/// <summary>
		/// Brings the name up to date with the project's material of the kept id (looked up in the
		/// given list first); a material that is gone leaves the kept name.
		/// </summary>
		public void FillMaterialInfo(Document doc, List<PersistableMaterial> allProjectMaterials = null)
		{
			PersistableMaterial known = allProjectMaterials?.FirstOrDefault(x => x != null && x.Id == Id);
			if (known != null)
			{
				Name = known.Name;
				return;
			}

			if (doc?.GetElement(MaterialElementId) is Material material)
			{
				Name = material.Name;
			}
		}
	}
}
