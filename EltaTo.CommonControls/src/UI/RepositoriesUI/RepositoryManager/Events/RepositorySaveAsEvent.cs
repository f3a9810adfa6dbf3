/*
 * Prism pub/sub event carrying a T payload; declares no members of its own.
 */
using Prism.Events;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;

public class RepositorySaveAsEvent<T> : PubSubEvent<T>
{

}
