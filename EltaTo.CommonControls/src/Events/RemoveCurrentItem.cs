/*
 * A Prism publish/subscribe event that carries a payload of type T and adds no behaviour of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using Prism.Events;

namespace EltaTo.CommonControls.Events
{
    public class RemoveCurrentItem<T> : PubSubEvent<T>
    {
        public RemoveCurrentItem()
        {

        }
    }
}
