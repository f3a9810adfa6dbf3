using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Revit.UI;

namespace EltaTo.CommonControls.Models.Commands
{
    /// <summary>
    /// One menu entry. The callback receives a UIDocument, and Icon may be null.
    /// </summary>
    public class ActionCommandItem
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Tooltip { get; set; }
        public Image Icon { get; set; }
        public Action<UIDocument> CommandActionCallback { get; set; }
    }

    /// <summary>
    /// Keeps commands in the order they were added. Duplicate names are not checked.
    /// </summary>
    public class ActionCommandProvider
    {
        private List<ActionCommandItem> _commands = new List<ActionCommandItem>();
        /// <summary>
        /// Null until assigned. While null, OnMenuItemsEnded adds nothing.
        /// </summary>
        public List<Control> CustomControls;

        public List<ActionCommandItem> Commands
        {
            get => _commands;
            set => _commands = value;
        }

        /// <summary>
        ///     Добавить пользовательскую команду без иконки
        /// </summary>
        /// <param name="name">идентификатор команды</param>
        /// <param name="displayName">отображаемое имя команды</param>
        /// <param name="callback">обработчик</param>
        public void AddCommand(string name, string displayName, string tooltip, Action<UIDocument> callback)
        {
            // Same as the overload below, with a null icon.
            AddCommand(name, displayName, tooltip, null, callback);
        }

        /// <summary>
        ///     Добавить пользовательскую команду с иконкой
        /// </summary>
        /// <param name="name">идентификатор команды</param>
        /// <param name="displayName">отображаемое имя команды</param>
        /// <param name="icon">иконка</param>
        /// <param name="callback">обработчик</param>
        public void AddCommand(string name, string displayName, string tooltip, Image icon, Action<UIDocument> callback)
        {
            // Always appends, so the call order decides the menu order.
            _commands.Add(new ActionCommandItem
            {
                Name                  = name,
                DisplayName           = displayName,
                CommandActionCallback = callback,
                Tooltip               = tooltip,
                Icon                  = icon
            });
        }

        /// <summary>
        ///     Разделитель между командами (опция)
        /// </summary>
        public void AddSeparator()
        {
            // Stored as an ordinary entry with a null callback and marked only by this reserved
            // name, so a real command must not use it.
            AddCommand("--Separator--", "", "", null);
        }

        /// <summary>
        ///     Команды для управления 3D видом(опция).
        /// </summary>
        public void AddIsolateFrameHostCommands()
        {
            // Another reserved-name marker entry with a null callback, like the separator.
            AddCommand("--IsolateFrameHost--", "", "", null);
        }

        public bool ShowOtherMenus = true;

        /// <summary>
        ///     Обработчик события окончания печати всего меню(для добавления своих пунктов в конец списка)
        /// </summary>
        public void OnMenuItemsEnded(List<Control> managerMenuItems)
        {
            // Custom controls go after the items already in the list.
            if (CustomControls != null)
            {
                managerMenuItems.AddRange(CustomControls);
            }
        }
    }
}
