/*
 * Prism event with a T payload; the window manager subscribes to rebind its configuration.
 */
using Prism.Events;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;

public class RepositoryChangedEvent<T> : PubSubEvent<T>
{

}
