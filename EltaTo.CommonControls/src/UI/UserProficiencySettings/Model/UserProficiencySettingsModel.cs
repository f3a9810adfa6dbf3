/*
 * Holds the user's selected proficiency level and turns it into a button title and an indicator
 * colour. UserProficiencyButtonCreator reads both to draw the proficiency button.
 */
using System;
using System.Windows.Media;
using EltaTo.CommonControls.Resources;

namespace EltaTo.CommonControls.UI.UserProficiencySettings.Model
{
    public class UserProficiencySettingsModel
    {
        public UserProficiencyLevel SelectedLevel { get; set; }

        #region Constructors
        
        /// <summary>
        /// The parameterless constructor is private, so outside code must supply a level.
        /// </summary>
        private UserProficiencySettingsModel()
        {
            
        }
        
        public UserProficiencySettingsModel(UserProficiencyLevel currentLevel)
        {
            SelectedLevel = currentLevel;
        }

        #endregion
        
        #region Public methods

        /// <summary>
        /// Basic and Advanced come from translated labels in upper case. Any other level falls back
        /// to its enum name, not upper-cased.
        /// </summary>
        public string GetMainTitle()
        {
            switch (SelectedLevel)
            {
                case UserProficiencyLevel.Basic:
                    return TranslationUtils.GetString("labelButtonBasicMode").ToUpper();
                case UserProficiencyLevel.Advanced:
                    return TranslationUtils.GetString("labelButtonAdvancedMode").ToUpper();
                default:
                    return SelectedLevel.ToString();
            }
        }
        
        /// <summary>
        /// Each of the two known levels gets a fixed opaque colour, and any other level gets a
        /// separate fallback colour.
        /// </summary>
        public Color GetIndicatorColor()
        {
            switch (SelectedLevel)
            {
                case UserProficiencyLevel.Basic:
                    return Color.FromArgb(255, 0x00, 0xAC, 0xC0);
                case UserProficiencyLevel.Advanced:
                    return Color.FromArgb(255, 0x5F, 0x32, 0xBE);
                default:
                    return Color.FromArgb(255, 0x00, 0xFF, 0x00);
            }
        }
        #endregion
    }
}
