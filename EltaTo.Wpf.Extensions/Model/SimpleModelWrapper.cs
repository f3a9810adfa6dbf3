using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Wpf.Extensions.Model
{
    /// <summary>
    /// A view model over one model object, which it keeps as Model and edits in place.
    /// </summary>
    public abstract class SimpleModelWrapper<T> : BindableBase
    {
        protected SimpleModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }
    }
}
