/*
 * Wraps MessageBoxExWPF in two smart-assembly dialogs and turns the user's answer into a callback.
 * Each builds a MessageBoxExInfo and a SmartAssembliesMessageData tagged with the Normal template
 * name, then calls MessageBoxExWPF.Show. The first overload reads back the option checkbox state,
 * which the dialog writes into the same info object after it closes. The second compares the
 * returned result string with the button results. Callbacks run only after the modal dialog has
 * closed.
 */
using Ac.Mui;
using EltaTo.CommonControls;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using EltaTo.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.Text;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public static class MessageBoxExUtils
    {
        /// <summary>
        /// Shows MessageBox with Skip button and checkOption
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="skipButonCaption">Skip button caption</param>
        /// <param name="skipAction">Skip Action</param>
        public static void ShowWithSkipOption(string message, string skipButonCaption, Action skipAction)
        {
            // The title comes from the component display name, not from a caller argument. The
            // warning icon also makes the dialog play the exclamation system sound.
            var lInfo = new Pribedex.Controls.MessageBoxExInfo()
            {
                Text = message,
                Title = ConfigAppDomain.GetComponentDisplayName(),
                Icon = Pribedex.Controls.MessageBoxExIcons.Warning,
            };

            // Only one button is shown. The leading underscore makes the caption an access key in
            // the WPF label, and getTextToCopy strips it again.
            lInfo.Buttons = new List<Pribedex.Controls.MessageBoxExButton>()
            {
                new Pribedex.Controls.MessageBoxExButton("OK","_" + Localization.GetString("buttonOK"))
            };
            // The skip choice is offered as the option checkbox rather than a button, and it
            // starts unticked.
            lInfo.UseOptionCheck = true;
            lInfo.OptionCheckValue = false;
            lInfo.OptionCheckText = skipButonCaption;

            var result = MessageBoxExWPF.Show(lInfo, 
                new SmartAssembliesMessageData
                {
                    Zero = message,
                    Tag = SmartAssemblyWindowTemplates.Normal.ToString()
                }
                );

            // The dialog copies the checkbox state into lInfo once ShowDialog returns. The result
            // string is not consulted, so a ticked box still triggers skipAction when the dialog
            // is dismissed with Esc.
            if (lInfo.OptionCheckValue.Value)
            {
                skipAction();
            }
        }
        /// <summary>
        /// Shows MessageBoxEx with three buttons (Delete, Skip, OK)
        /// </summary>
        /// <param name="message"> Message</param>
        /// <param name="title"> Title</param>
        /// <param name="okButtonCaption">Caption of OK button</param>
        /// <param name="skipButonCaption">Caption of Skip button</param>
        /// <param name="deleteButtonCaption">Caption of delete button</param>
        /// <param name="skipAction">Skip Action</param>
        /// <param name="okAction">OK action</param>
        /// <param name="deleteAction">Delete action</param>
        public static void ShowWithSkipOption(string message, string title, string okButtonCaption, string skipButonCaption, string deleteButtonCaption, Action skipAction, Action okAction, Action deleteAction)
        {
            // Buttons are laid out in list order: Delete, Skip, OK. Their first constructor
            // arguments are the strings compared below.
            var l_result = MessageBoxExWPF.Show
                (
                new Pribedex.Controls.MessageBoxExInfo()
                {
                    Text = message,
                    Title = title,
                    Icon = Pribedex.Controls.MessageBoxExIcons.Information,
                    Buttons = new List<Pribedex.Controls.MessageBoxExButton>()
                    {
                        new Pribedex.Controls.MessageBoxExButton("Delete","_" + deleteButtonCaption),
                        new Pribedex.Controls.MessageBoxExButton("Skip","_" + skipButonCaption),  
                        new Pribedex.Controls.MessageBoxExButton("OK","_" + okButtonCaption),
                        

                    },
                    UseOptionCheck = false,
                }
                , new SmartAssembliesMessageData
                {
                    Zero = message,
                    Tag = SmartAssemblyWindowTemplates.Normal.ToString()
                }
                );

            // Any result other than "OK" or "Delete" falls through to skipAction. This includes
            // "Skip" and the empty string returned after Esc or after closing the window without a
            // button.
            if (l_result == "OK")
            {
                okAction();
                return;
            }
            if (l_result == "Delete")
            {
                deleteAction(); return;
            }
            skipAction();
        }
    }
}
