/*
 * Supplies the element's "Framing Member Description" parameter as one marking-name piece with
 * Prefix and Suffix around it. IsValueEmpty repeats the same named lookup and judges the raw
 * value. The selection flags and ActualDisplayName are excluded from XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class FramingMemberDescriptionNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Default identifier for this class, replaced by a GUID attribute on load.
		/// </summary>
		private string _guid = "12472891-F249-4C79-98A0-68C2D4CED28F";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "Framing Member Description";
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
		/// Looks the description parameter up by its name.
		/// </summary>
		public string GetValue( Element element )
		{
			var description = ParameterUtilsAc.GetParameterValueString( element, "Framing Member Description" );

			// A null description formats as empty, leaving only Prefix and Suffix, e.g. "D:" and
			// "" give "D:".
			return string.Format( "{0}{1}{2}", Prefix, description, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			// The test runs on the unformatted parameter, so Prefix and Suffix can never make the
			// item count as filled.
			return string.IsNullOrWhiteSpace( ParameterUtilsAc.GetParameterValueString( element, "Framing Member Description" ) );
		}

	}
}
