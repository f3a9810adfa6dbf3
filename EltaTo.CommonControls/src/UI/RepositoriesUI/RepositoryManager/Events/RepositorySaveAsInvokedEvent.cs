/*
 * Payload-free Prism event; the window manager answers it by calling SaveAsConfig on Nodes.
 */
using Prism.Events;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;

public class RepositorySaveAsInvokedEvent : PubSubEvent
{

}
