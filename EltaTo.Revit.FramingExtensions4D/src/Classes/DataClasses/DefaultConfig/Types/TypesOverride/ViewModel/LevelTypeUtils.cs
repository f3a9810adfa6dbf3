/*
 * Maps the two LevelType range ends to fixed sentinel level elements and tests whether an element
 * is one of them. MostLowest gives the start sentinel, and any other value gives the end sentinel.
 * Each call returns a new instance, so IsSpecialLevelType compares by Uid instead of by reference.
 * A null argument returns false.
 */
using EltaTo.Common.Persistance;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public static class LevelTypeUtils
{
    public static PersistableElement GetPersistableElementRepresentation(this LevelType enu)
    {
        if (enu == LevelType.MostLowest)
        {
            return new PersistableElement()
            {
                Id = -99L,
                Name = "Unlimited Start",
                Uid = "61DCF172-B34E-4090-8844-7DA3B9628552"
            };
        }
        else 
        {
            return new PersistableElement()
            {
                Id = -999L,
                Name = "Unlimited End",
                Uid = "E6C348DB-CF3C-440E-B6A6-441E03984494"
            };
        }
    }

    public static bool IsSpecialLevelType(this PersistableElement level)
    {
        return level is not null
               && (level.Uid == LevelType.MostLowest.GetPersistableElementRepresentation().Uid
                   || level.Uid == LevelType.MostTop.GetPersistableElementRepresentation().Uid);
    }
}
