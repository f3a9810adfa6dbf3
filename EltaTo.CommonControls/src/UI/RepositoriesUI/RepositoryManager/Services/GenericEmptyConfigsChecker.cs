/*
 * Identity value provider: Provide returns the same list it receives, unchanged and not copied, so
 * no configuration is filtered out.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Common;
using System.Collections.Generic;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;

public class GenericEmptyConfigsChecker<T> : IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>>
{
    public List<DeserializedObjectFromFile<T>> Provide(List<DeserializedObjectFromFile<T>> items)
    {
        return items;
    }
}
