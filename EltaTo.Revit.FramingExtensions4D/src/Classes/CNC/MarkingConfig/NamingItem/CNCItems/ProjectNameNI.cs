/*
 * Produces a project name for an element through CNCElementCollection, framed by Prefix and
 * Suffix, as one marking-name piece. GetValue and IsValueEmpty call different lookups:
 * GetProjectNameOrId for the text and GetProjectName for the emptiness test.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses.CNC;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class ProjectNameNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Default identifier; a deserialized GUID attribute replaces it.
		/// </summary>
		private string _guid = "DB21D4F0-8AF4-4AD8-8EFC-C9B36D7AE09A";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "Project Name";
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
			var projectName = CNCElementCollection.GetProjectNameOrId( element );

			// A null name formats as empty, so Prefix "PRJ-" and Suffix "" give "PRJ-".
			return string.Format( "{0}{1}{2}", Prefix, projectName, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			// Judged on GetProjectName alone, so Prefix, Suffix and the GetProjectNameOrId result
			// used in GetValue do not count.
			return string.IsNullOrWhiteSpace( CNCElementCollection.GetProjectName( element ) );
		}
	}


}
