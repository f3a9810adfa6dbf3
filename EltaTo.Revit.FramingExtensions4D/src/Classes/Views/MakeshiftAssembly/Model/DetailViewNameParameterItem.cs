/*
 * Describes one parameter used when composing a detail view name, with text placed before and
 * after it. The selection flags are left out of XML serialization, while the parameter, prefix and
 * suffix are written.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using JetBrains.Annotations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;

public class DetailViewNameParameterItem : INotifyPropertyChanged
{
	public DetailViewNameParameterItemType Parameter;

	[XmlIgnore] public bool IsSelected { get; set; } = false;

	[XmlIgnore] public bool IsSelectedSelected { get; set; } = false;

	/// <summary>
	///     Префикс который добавляется перед именем параметра в имени вида
	/// </summary>

	public string Prefix { get; set; }

	/// <summary>
	///     Суффикс который добавляется после имени параметра
	/// </summary>

	public string Suffix { get; set; }

	public string DisplayName => MultilangEnumerationConv.GetMultilanguageString(Parameter);

	/// <summary>
	/// Written as the xml:space attribute with the value preserve, which tells XML readers to keep
	/// whitespace such as spaces in Prefix and Suffix.
	/// </summary>
	[XmlAttribute(AttributeName = "xml:space", Namespace = "http://www.w3.org/XML/1998/namespace")]
	public string Space = "preserve";

	#region ctor

	public DetailViewNameParameterItem()
	{
	}

	public DetailViewNameParameterItem(DetailViewNameParameterItemType cBipp)
	{
		Parameter = cBipp;
	}

	#endregion ctor

	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Copying the handler to a local keeps a subscriber that detaches between the null check and
	/// the call from causing a null invocation.
	/// </summary>
	protected void OnPropertyChanged(string name)
	{
		var handler = PropertyChanged;
		if (handler != null)
		{
			handler(this, new PropertyChangedEventArgs(name));
		}
	}
}
