/*
 * Contract for accepting a Prism event aggregator and returning a T.
 */
using Prism.Events;

namespace EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping {
  public interface ISetEventAggregator<T> {
    T SetEventAggregator(IEventAggregator eventAggregator);
  }
}
