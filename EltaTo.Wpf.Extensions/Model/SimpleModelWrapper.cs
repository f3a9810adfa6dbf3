using System.Reflection;
using System.Runtime.CompilerServices;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Wpf.Extensions.Model
{
    /// <summary>
    /// A view model over one model object, which it keeps as Model and edits in place. A property
    /// of the view model may stand for the model's property (or field) of the same name through
    /// GetValue and SetValue.
    /// </summary>
    public abstract class SimpleModelWrapper<T> : BindableBase
    {
        protected SimpleModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }

        /// <summary>
        /// The value of the model's member named as the calling property.
        /// </summary>
        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            var property = typeof(T).GetProperty(propertyName);
            if (property != null)
                return (TValue)property.GetValue(Model);
            return (TValue)typeof(T).GetField(propertyName).GetValue(Model);
        }

        /// <summary>
        /// Writes the model's member named as the calling property; only a new value is written
        /// and announced.
        /// </summary>
        protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(GetValue<TValue>(propertyName), value))
                return;

            var property = typeof(T).GetProperty(propertyName);
            if (property != null)
                property.SetValue(Model, value);
            else
                typeof(T).GetField(propertyName).SetValue(Model, value);
            OnPropertyChanged(propertyName);
        }
    }
}
