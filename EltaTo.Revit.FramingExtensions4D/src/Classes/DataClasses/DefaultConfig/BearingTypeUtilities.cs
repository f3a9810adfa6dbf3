using Autodesk.Revit.DB;
using EltaTo.ElementUtils;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Maps a frame host to the two-valued BearingType and to the caption shown for it; every value
    /// other than Bearing reads as "Non-bearing".
    /// </summary>
    public static class BearingTypeUtilities
    {
        /// <summary>
        /// Извлекает тип опоры из объекта опоры.
        /// </summary>
        /// <param name="frameHost">Объект опоры.</param>
        /// <returns>Тип опоры.</returns>
        public static BearingType GetBearingType(HostObject frameHost)
        {
            // Проверяет, является ли объект опоры несущим элементом
            if (HostObjectUtilities.IsBearing(frameHost))
            {
                // Возвращает тип опоры как "Bearing", если это несущий элемент
                return BearingType.Bearing;
            }
            else
            {
                // Возвращает тип опоры как "NonBearing", если это не несущий элемент
                return BearingType.NonBearing;
            }
        }

        /// <summary>
        /// Получает описание для указанного типа опоры.
        /// Метод является статическим и публичным, позволяя его вызывать без создания экземпляра класса.
        /// </summary>
        /// <param name="bt">Тип опоры для получения описания.</param>
        /// <returns>Строковое описание типа опоры.</returns>
        public static string GetCaption(BearingType bt)
        {
            // Используем условный оператор для определения и возврата соответствующего описания.
            return bt is BearingType.Bearing ? "Bearing" : "Non-bearing";
        }

    }
}
