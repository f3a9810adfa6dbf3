using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    /// <summary>
    /// The list of opening or joined opening configurations the framing window edits for a
    /// while; the window saves its configuration through it.
    /// </summary>
    public interface ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        void btSave_Click(object sender, RoutedEventArgs e);

        void RefreshControls(Autodesk.Revit.DB.Structure.StructuralMaterialType mt);
    }
}
