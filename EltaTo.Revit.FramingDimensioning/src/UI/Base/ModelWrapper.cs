/*
 * Base for wrappers that expose a model's properties by reflection. A derived property calls
 * GetValue or SetValue, and the caller's member name selects the model property with the same
 * name. SetValue writes the value and raises a notification only when the new value differs from
 * the current one.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

namespace EltaTo.Revit.FramingDimensioning.UI.Base;

public class ModelWrapper<ModelT> : ObservableObject
{
    private Type modelType;

    public ModelWrapper(ModelT model)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model));
        }
        Model = model;
        modelType = typeof(ModelT);
    }

    public ModelT Model { get; private set; }

    protected void SetValue<T>(T value, [CallerMemberName] string propertyName = "")
    {
        // The wrapper property must have the same name as a public property of ModelT; otherwise
        // GetProperty returns null and the next line throws.
        PropertyInfo propertyInfo = modelType.GetProperty(propertyName);
        T currentValue = (T)propertyInfo.GetValue(Model);
        if (!Equals(value, currentValue))
        {
            propertyInfo.SetValue(Model, value);
            OnPropertyChanged(propertyName);
        }
    }

    protected T GetValue<T>([CallerMemberName] string propertyName = "")
    {
        PropertyInfo propertyInfo = modelType.GetProperty(propertyName);
        return (T)propertyInfo.GetValue(Model);
    }
}
