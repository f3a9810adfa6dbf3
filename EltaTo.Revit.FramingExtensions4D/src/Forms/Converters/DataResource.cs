/*
 * Holds one arbitrary value in the BindingTarget dependency property of a Freezable, so a binding
 * set on it can be declared as a resource and read from elsewhere.
 */
using System;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    /// <summary>сервісна фізня для BindingProxy.cs</summary>
    public class DataResource : Freezable
    {
        public object BindingTarget
        {
            get { return GetValue(BindingTargetProperty); }
            set { SetValue(BindingTargetProperty, value); }
        }

        /// <summary>
        /// Registered with a null default, so BindingTarget reads null until something is bound or
        /// set.
        /// </summary>
        public static readonly DependencyProperty BindingTargetProperty =
            DependencyProperty.Register("BindingTarget", typeof(object), typeof(DataResource), new UIPropertyMetadata(null));
        protected override Freezable CreateInstanceCore()
        {
            // Activator builds the instance's actual runtime type, so a subclass clones as itself;
            // that type needs a public parameterless constructor.
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }
    }
}
