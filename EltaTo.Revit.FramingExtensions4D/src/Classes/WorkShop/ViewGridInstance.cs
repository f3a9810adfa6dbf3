/*
 * Holds persistable references to a model grid and its annotation in one view.
 */
using EltaTo.Common.Persistance;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class ViewGridInstance
{
    public PersistableElement GridInModel { get; set; }
    public PersistableElement GridAnnotationInView { get; set; }
}
