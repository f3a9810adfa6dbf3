using System.ComponentModel;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using CsvHelper.Configuration.Attributes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;

/// <summary>
/// Контейнер для хранения результатов проверки компаунд структуры инстанции в части наличия требуемого фрейма и результата проверки данной компаунд структуры
/// </summary>
public class CompoundStructureLayerValidationResult : ValidationResult
{
	/// <summary>
	/// Хост объекта, например, сфера на котором может располагаться компаунд структура
	/// </summary>

	public Element FrameHost
	{
		get;
		set;
	}

	private Element _element;

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Ignore]
	public override Element Element
	{
		get => _element;
		// Stores the host object type found for the given instance rather than the instance
		// itself; a value that is not a HostObject is passed on as null.
		set
		{
			// was added to unite with single layer report
			var cs = CompoundStructureLayerUtils.GetHostObjectType(value as HostObject);
			_element = cs;
			if (_element != null)
			{
				// Display name is "family : type", e.g. "Basic Wall : Generic 200".
				ElementName = cs.FamilyName + " : " + _element.Name;
				ElementId = _element.Id.ToString();
			}
		}
	}

	public override string ElementName
	{
		// Always reads the stored type's name, ignoring the setter; throws if Element is null.
		get => Element.Name;
		set { }
	}


	/// <summary>
	/// Initialize and return instance of valid result
	/// </summary>


	public static CompoundStructureLayerValidationResult GetValid()
	{
		return new CompoundStructureLayerValidationResult
		{
			IsValid = true
		};
	}
}
