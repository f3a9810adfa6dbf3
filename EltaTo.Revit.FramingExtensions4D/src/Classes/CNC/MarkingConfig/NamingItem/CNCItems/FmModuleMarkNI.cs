/*
 * Gives the element's "FM Module Mark" parameter as one marking-name piece between Prefix and
 * Suffix. IsValueEmpty works on the formatted text and strips the prefix out before deciding. Only
 * GUID, DisplayName, Prefix and Suffix go into the XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Ac.Products;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class FmModuleMarkNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Fixed default identifier, overwritten when a GUID attribute is deserialized.
		/// </summary>
		private string _guid = "CD23274E-4852-40A5-A5BE-89139852C158";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "FM Module Mark";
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

		/// <summary>
		/// Reads the module mark by parameter name.
		/// </summary>
		public string GetValue( Element element )
		{
			var moduleMark = ParameterUtilsAc.GetParameterValueString( element, "FM Module Mark" );

			// A missing mark formats as empty, leaving Prefix followed directly by Suffix.
			return string.Format( "{0}{1}{2}", Prefix, moduleMark, Suffix );
		}

		public bool IsValueEmpty( Element element )
		{
			var value = GetValue( element );
			// Every occurrence of a non-blank Prefix is removed, including matches inside the
			// module mark itself.
			if ( !string.IsNullOrWhiteSpace( Prefix ) && !string.IsNullOrWhiteSpace( value ) )
			{
				value = value.Replace( Prefix, "" );
			}
			// Example: Prefix "M" and Suffix "" with no mark give "M", which strips to "", so the
			// result is true. Suffix "-1" would leave "-1" and give false.
			return string.IsNullOrWhiteSpace( value );
		}

	}
}
