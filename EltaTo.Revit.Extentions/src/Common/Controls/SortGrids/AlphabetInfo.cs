/*
 * AlphabetInfo holds two inclusive character-code ranges, one for upper case and one for lower
 * case, along with a letter count and a name. It defaults to English. GetAlphabetInfoFromCharacter
 * looks only at the first character of a string and switches all values to Cyrillic when that
 * character falls in either Cyrillic range. IsValidUpperLetter and IsValidLowerLetter then test
 * single characters against whichever ranges were chosen.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Класс для определения энкодинга и работы
    /// со строками содержащими числа и буквы
    /// </summary>
    public class AlphabetInfo
    {
        /// <summary>
        /// Both ends of each range are inclusive, because the validity checks reject only codes
        /// strictly below the start or strictly above the end.
        /// </summary>
        private int _lettersStartingIndexLower = 97;   // 'a'  
        private int _lettersEndingIndexLower = 122;    // 'z'  
        private int _lettersStartingIndexUpper = 65;   // 'A'  
        private int _lettersEndingIndexUpper = 90;    // 'Z'  
        /// <summary>
        /// For Cyrillic the factory sets this to 32, which matches the width of 1040..1071 (1071 -
        /// 1040 + 1).
        /// </summary>
        private int _numberOfLetters = 26;    // The number of english letters

        /// <summary>
        /// Only the factory changes this, when it detects Cyrillic.
        /// </summary>
        private string _name = "en-ANSI";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlphabetInfo"/> class.
        /// Базовый конструктор для английского алфавита
        /// </summary>
        public AlphabetInfo()
        {
        }

        /// <summary>
        /// Null, empty or whitespace-only input returns the English defaults. Only characters[0]
        /// decides, so "A-Б" stays English while "Б12" (first code 1041, inside 1040..1071)
        /// switches to Cyrillic.
        /// </summary>
        public static AlphabetInfo GetAlphabetInfoFromCharacter(string characters)
        {
            AlphabetInfo returnValue = new AlphabetInfo();

            try
            {
                if (!string.IsNullOrWhiteSpace(characters))
                {
                    // Определить алфавит для строки:
                    // по умолчанию - английский,
                    // если есть кириллица, то ru-кириллица
                    if (characters[0] >= 1040 && characters[0] <= 1071)
                    {
                        // Кириллица в верхнем регистре
                        returnValue.LettersStartingIndexUpper = 1040;
                        returnValue.LettersEndingIndexUpper = 1071;
                        returnValue.LettersStartingIndexLower = 1072;
                        returnValue.LettersEndingIndexLower = 1103;
                        returnValue.NumberOfLetters = 32;
                        returnValue._name = "ru-Kirilica";
                    }

                    // This assigns the same values as the upper-case branch, so the case of the
                    // first letter does not matter. The two ranges do not overlap, so at most one
                    // branch runs.
                    if (characters[0] >= 1072 && characters[0] <= 1103)
                    {
                        // Кириллица в нижнем регистре
                        returnValue.LettersStartingIndexLower = 1072;
                        returnValue.LettersEndingIndexLower = 1103;
                        returnValue.LettersStartingIndexUpper = 1040;
                        returnValue.LettersEndingIndexUpper = 1071;
                        returnValue.NumberOfLetters = 32;
                        returnValue._name = "ru-Kirilica";
                    }
                }
            }
            catch
            {
            }

            return returnValue;
        }
        
        /// <summary>
        /// With the defaults, 'Z' (90) returns true and 'a' (97) returns false. Characters outside
        /// the chosen alphabet, digits included, are always rejected.
        /// </summary>
        public bool IsValidUpperLetter(char character)
        {
            if (character < this.LettersStartingIndexUpper || character > this.LettersEndingIndexUpper)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is the lower-case counterpart; with the defaults, 'a' through 'z' pass.
        /// </summary>
        public bool IsValidLowerLetter(char character)
        {
            if (character < this.LettersStartingIndexLower || character > this.LettersEndingIndexLower)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The setters accept any value without checking. If a start ends up above its end, the
        /// matching validity check returns false for every character.
        /// </summary>
        public int LettersStartingIndexLower
        {
            get
            {
                return this._lettersStartingIndexLower;
            }

            set
            {
                this._lettersStartingIndexLower = value;
            }
        }

        public int LettersEndingIndexLower
        {
            get
            {
                return this._lettersEndingIndexLower;
            }

            set
            {
                this._lettersEndingIndexLower = value;
            }
        }

        public int LettersStartingIndexUpper
        {
            get
            {
                return this._lettersStartingIndexUpper;
            }

            set
            {
                this._lettersStartingIndexUpper = value;
            }
        }

        public int LettersEndingIndexUpper
        {
            get
            {
                return this._lettersEndingIndexUpper;
            }

            set
            {
                this._lettersEndingIndexUpper = value;
            }
        }

        public int NumberOfLetters
        {
            get
            {
                return this._numberOfLetters;
            }

            set
            {
                this._numberOfLetters = value;
            }
        }
    }
}
