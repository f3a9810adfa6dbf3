using System.ComponentModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using Autodesk.Revit.DB;
using JetBrains.Annotations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.ViewModel;

/// <summary>
/// Класс представляет строку слоя, который ожидает фрейма и который содержит проблемы, что надо решать юзеру
/// </summary>
[PublicAPI]
public class LayerToFrameValidationLine : IValidationResultBase
{
	/// <summary>
	/// FramingDialog.Element - Фрейм который надо сделать
	/// </summary>
	public Element Element { get; set; }

	/// <summary>
	/// Сообщение о результате проверки
	/// </summary>
	public string Message { get; set; }

	/// <summary>
	/// Not filled by PreFrameValidationVm, which sets only Element, ElementName, ElementId, Message
	/// and Resolution.
	/// </summary>
	public string Category { get; set; }

	public string ElementName { get; set; }

	public string ElementId { get; set; }

	public bool IsSelectedInUI { get; set; }

	/// <summary>
	///any potential resolutions that can fix this issue 
	/// </summary>
	public string Resolution { get; set; }

	/// <summary>
	/// Declared but never raised here, so bindings do not see later changes to these properties.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;
}
