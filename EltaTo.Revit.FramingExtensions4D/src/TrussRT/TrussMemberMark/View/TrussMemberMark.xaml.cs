using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View;

public partial class TrussMemberMark : ResourceDictionary
{
}
