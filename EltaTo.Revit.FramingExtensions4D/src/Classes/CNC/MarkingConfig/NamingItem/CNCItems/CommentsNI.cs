/*
 * Supplies the element's "Comments" parameter, read by name through ParameterUtilsAc, as one
 * marking-name piece with Prefix and Suffix around it. Some other items test the raw parameter.
 * This one's IsValueEmpty instead formats the value through GetValue and strips the prefix back
 * out before testing it.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.ElementExtentions.StorageClasses.CNC;

using Autodesk.Revit.DB;

using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	public class CommentsNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Fixed default identifier; replaced when a GUID attribute is deserialized.
		/// </summary>
		private string _guid = "8663D27A-C3EF-40D6-9D13-8380259F2ED1";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "Comments";
		private string _prefix = "";
		private string _suffix = "";

		[XmlIgnore]
		public bool IsSelected
		{
			get { return _isSelected; }
			set { _isSelected = value; }
		}
		[XmlIgnore]
		public bool IsSelectedSelected
		{
			get { return _isSelectedInSelected; }
			set { _isSelectedInSelected = value; }
		}
		[XmlAttribute]
		public string GUID
		{
			get
			{
				return _guid;
			}
			set
			{
				_guid = value;
			}
		}
		[XmlAttribute]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				_displayName = value;
			}
		}
		[XmlIgnore]
		public string ActualDisplayName
		{
			get
			{
				return _displayName;
			}
		}

		public string Prefix
		{
			get
			{
				return _prefix;
			}

			set
			{
				_prefix = value;
			}
		}

		public string Suffix
		{
			get
			{
				return _suffix;
			}

			set
			{
				_suffix = value;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged( string name )
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null )
			{
				handler( this, new PropertyChangedEventArgs( name ) );
			}
		}

		public string GetValue( Element element )
		{
			var value = ParameterUtilsAc.GetParameterValueString( element, "Comments" );
			// A missing comment formats as empty, leaving only Prefix followed by Suffix.
			return string.Format( "{0}{1}{2}", Prefix, value, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			var value = GetValue( element );

			// Only a non-blank Prefix is stripped. Replace removes every occurrence, including any
			// that appear inside the comment text itself.
			if ( !string.IsNullOrWhiteSpace( Prefix ) && !string.IsNullOrWhiteSpace( value ) )
			{
				value = value.Replace( Prefix, "" );
			}

			// Example: Prefix "C-", Suffix "" and an empty comment give "C-", which strips to "",
			// so the result is true. With Suffix "/A" the leftover "/A" makes it false.
			return string.IsNullOrWhiteSpace( value );
		}
	}

}
