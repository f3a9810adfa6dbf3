/*
 * Resolves stored level references to the document's Level elements, loading the level list once
 * per instance and reusing it for every later lookup.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.Persistance;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
	public class LevelEvaluator: IProvider<List<Level>>, IValueProvider<PersistableElement, Level>
	{
		private readonly Document _doc;
		private List<Level> _levels;

		public LevelEvaluator(Document doc)
		{
			_doc = doc;
		}

		private List<Level> Levels
		{
			get
			{
				if (_levels == null)
				{
					_levels = _doc.GetAllLevels();
				}

				return _levels;
			}
			set => _levels = value;
		}

		public List<Level> Provide()
		{
			return Levels;
		}

		/// <summary>
		/// Matches by UniqueId first and falls back to the name, so a reference whose UniqueId no
		/// longer matches can still resolve by name; null input returns null.
		/// </summary>
		public Level Provide(PersistableElement item)
		{
			if (item != null)
			{
				return Levels.Find(x => x.UniqueId == item.Uid) ??
				       Levels.Find(x => x.Name == item.Name);
			}

			return null;

		}
	}
}
