using System.ComponentModel;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    /// <summary>
    /// A line of a validation report: the element it is about, how it is shown (name, id,
    /// category), the message and whether the line is selected in the report.
    /// </summary>
    public interface IValidationResultBase : INotifyPropertyChanged
    {
        Element Element { get; set; }

        string Message { get; set; }

        string Category { get; set; }

        string ElementName { get; set; }

        string ElementId { get; set; }

        bool IsSelectedInUI { get; set; }
    }
}
