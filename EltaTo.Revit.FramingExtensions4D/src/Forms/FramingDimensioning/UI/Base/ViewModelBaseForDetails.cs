using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

/// <summary>
/// Base of the dimensioning dialogs' view models.
/// </summary>
public abstract class ViewModelBaseForDetails : ViewModelBase
{
    /// <summary>
    /// The item of the document that stands for a stored one: the one of the same id, else the
    /// one of the same name, else the first of the list; null for an empty list.
    /// </summary>
    protected static DisplayModel LoadDimensionDisplayModels(IGetRepositoryWithMaybe<DisplayModel> repository,
        IEnumerable<DisplayModel> backupCollection, DisplayModel model)
    {
        var element = repository.Get(model?.Id);
        if (element.HasValue)
        {
            return element.Value;
        }
        return backupCollection.FirstOrDefault(d => d.Name == model?.Name) ?? backupCollection.FirstOrDefault();
    }
}
