/*
 * Derived wrappers declare properties whose getters and setters call GetValue and SetValue without
 * a name, so the caller's member name picks the model property of the same name. SetValue records
 * a property's old value on its first change, writes the new one, validates it and raises the
 * notices. RejectChanges writes the records back and AcceptChanges drops them, so IsChanged is
 * true exactly while a record exists. Validation fills _errors, which HasErrors and IsValid read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

/// <summary>
/// Edits a model through properties of the same names, read and written by reflection. The first
/// value of each changed property is kept, so the edits can be taken back (RejectChanges) or kept
/// (AcceptChanges); a property's errors, as the derived wrapper finds them, are reported through
/// ErrorsChanged.
/// </summary>
public class ModelWrapper<TModel> : BindableBase, INotifyDataErrorInfo, IRevertibleChangeTracking
{
    /// <summary>
    /// Property name to its value before the first change since the last accept or reject. Later
    /// sets leave it alone: 5 set to 7 then 9 keeps 5, and setting 5 again keeps the entry, so
    /// IsChanged stays true.
    /// </summary>
    private readonly Dictionary<string, object> _originalValues = new Dictionary<string, object>();
    /// <summary>
    /// Holds only properties with at least one error, so its count is the number of failing
    /// properties.
    /// </summary>
    private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

    public ModelWrapper(TModel model)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model));
        }
        Model = model;
    }

    public TModel Model { get; }

    public bool IsChanged => _originalValues.Count > 0;

    public bool HasErrors => _errors.Count > 0;

    public bool IsValid => !HasErrors;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public IEnumerable GetErrors(string propertyName)
    {
        // A null name, which asks for errors of the whole object, gets an empty list, as does a
        // property without errors.
        return propertyName != null && _errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<string>();
    }

    protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
    {
        // Throws through ModelProperty for an unknown name, and on the cast when TValue does not
        // match the stored value.
        return (TValue)ModelProperty(propertyName).GetValue(Model);
    }

    protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
    {
        var property = ModelProperty(propertyName);
        var current = property.GetValue(Model);
        // object.Equals compares values, so setting an equal value leaves the record, errors and
        // notices untouched.
        if (Equals(current, value))
        {
            return;
        }
        if (!_originalValues.ContainsKey(propertyName))
        {
            _originalValues[propertyName] = current;
        }
        property.SetValue(Model, value);
        // Validation runs before the property notice, so listeners that ask GetErrors on that
        // notice see the new value's errors.
        ValidateProperty(propertyName);
        OnPropertyChanged(propertyName);
        OnPropertyChanged(nameof(IsChanged));
    }

    public void AcceptChanges()
    {
        _originalValues.Clear();
        OnPropertyChanged(nameof(IsChanged));
    }

    public void RejectChanges()
    {
        foreach (var original in _originalValues.ToList())
        {
            // Restores by reflection rather than through SetValue, so no new records are made,
            // then revalidates and notifies each property.
            ModelProperty(original.Key).SetValue(Model, original.Value);
            ValidateProperty(original.Key);
            OnPropertyChanged(original.Key);
        }
        _originalValues.Clear();
        OnPropertyChanged(nameof(IsChanged));
    }

    /// <summary>
    /// The errors of the property's current value; none unless a derived wrapper says otherwise.
    /// </summary>
    protected virtual IEnumerable<string> Validate(string propertyName)
    {
        return Enumerable.Empty<string>();
    }

    protected void ValidateProperty(string propertyName)
    {
        var errors = Validate(propertyName).ToList();
        bool had = _errors.ContainsKey(propertyName);
        if (errors.Any())
        {
            _errors[propertyName] = errors;
        }
        else
        {
            _errors.Remove(propertyName);
        }
        // Raised when the property had or now has errors; a property valid before and after stays
        // quiet.
        if (had || errors.Any())
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            OnPropertyChanged(nameof(IsValid));
        }
    }

    private static PropertyInfo ModelProperty(string propertyName)
    {
        return typeof(TModel).GetProperty(propertyName) ??
               throw new ArgumentException($"{typeof(TModel).Name} has no property {propertyName}", nameof(propertyName));
    }
}
