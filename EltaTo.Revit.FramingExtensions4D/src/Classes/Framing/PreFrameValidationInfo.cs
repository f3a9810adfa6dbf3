/*
 * Collects framing validation errors, grouped by error kind, and then shows them to the user in
 * one dialog to decide whether framing goes on. AddValidationError fills the shared _items list
 * with one item per kind, each holding the hosts it affects. Validate reads that list and either
 * passes the decision to the stored resolutions or builds the text with CreateMessage and shows a
 * modal dialog. Items stay in the list across Validate calls, so the intended order is: add
 * errors, validate, then Clear before collecting the next round.
 */
using System.Collections.Generic;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using Autodesk.Revit.DB;
using Brite.Controls;
using MessageBoxExButton = Brite.Controls.MessageBoxExButton;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public class PreFrameValidationInfo
    {
        /// <summary>
        /// Holds one entry per distinct PreFrameValidationError. Insertion order is the order in
        /// which the error kinds appear in the built message.
        /// </summary>
        private readonly List<PreFrameValidationInfoItem> _items = new List<PreFrameValidationInfoItem>();

        /// <summary>
        /// Errors of the same kind are merged into one item, so the message lists each error once,
        /// with all the hosts it affects.
        /// </summary>
        public void AddValidationError(PreFrameValidationError preFrameValidationError, FramingHost frameHost,
            HostObjectLayerConfigVM layerConfig, string configurationName = "")
        {
            // Any exception while adding is swallowed, so that error is simply not recorded and
            // the caller is not told.
            try
            {
                // The lookup is by error kind only. A configurationName passed on a later call for
                // an existing kind is ignored, so the name given on the first call for that kind
                // is the one shown.
                var item = _items.Find(x => x.PreFrameValidationError == preFrameValidationError);
                if ( item != null )
                    item.AddFrameHost(frameHost, layerConfig);
                else
                {
                    // The configuration name is stored only when the item is created, together
                    // with the first host.
                    item = new PreFrameValidationInfoItem(preFrameValidationError, configurationName);
                    item.AddFrameHost(frameHost, layerConfig);
                    _items.Add(item);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false only when the user cancels or closes the dialog. No errors, a shown
        /// exception, or an OK after framing all count as continuing.
        /// </summary>
        public bool Validate(bool postFrame = false, bool byTypes = false)
        {
            try
            {
                // With no recorded errors this block is skipped and the method returns true
                // without showing anything.
                if ( _items != null && _items.Count > 0 )
                {   
                    // When stored resolutions exist, they answer the question and the dialog is
                    // never shown.
                    if ( GLOBAL_SETTINGS.ResolveFramingQuestions.HasResolutions() )
                    {
                        // Its result is returned directly, so the outcome depends only on the
                        // stored resolutions, and postFrame and byTypes have no effect on this
                        // path.
                        return GLOBAL_SETTINGS.ResolveFramingQuestions.ResolveMissingData();
                    }

                    // byTypes chooses between listing type names from FrameHostTypes and writing
                    // one line per recorded host.
                    var message = CreateMessage(byTypes);
                    var buttons = new List<MessageBoxExButton>();
                    // Before framing the user can still cancel. After framing there is only OK,
                    // which always returns true.
                    if ( !postFrame )
                    {
                        buttons.Add(new MessageBoxExButton("Continue", "_Continue"));
                        buttons.Add(new MessageBoxExButton("Cancel", "_Cancel"));
                    }
                    else
                    {
                        buttons.Add(new MessageBoxExButton("OK", "_OK"));
                    }

                    // The progress window is hidden while the modal dialog is open and shown again
                    // afterwards.
                    Progress.Hide(false);
                    // The call blocks until the user answers, and its string result is compared as
                    // plain text below.
                    var dialogResult = MessageBoxExWPF.Show(message, "Question", buttons, MessageBoxExIcons.Question);
                    // An empty result, for example when the dialog is closed with no button, is
                    // treated as Cancel.
                    if ( string.IsNullOrWhiteSpace(dialogResult) )
                        dialogResult = "Cancel";
                    // The progress window is shown again before the Cancel check, so it returns
                    // whichever button was chosen.
                    Progress.Show(false);
                    // Any other non-empty result, such as Continue or OK, falls through to return
                    // true.
                    if ( dialogResult == "Cancel" ) return false;
                }
            }
            catch{}
            // This line is reached when there are no errors, after any answer other than Cancel,
            // or after a swallowed exception.
            return true;
        }
        
        private string CreateMessage(bool byType = false)
        {
            // Starts empty, so an empty item list gives an empty string with no closing question.
            string message = "";
          
            try
            {
                if ( _items != null && _items.Count > 0 )
                {
                    foreach ( var pre in _items )
                    {
                        // Each case appends its localized text and then one bullet line, prefixed
                        // with a newline and indentation, per type or host. A kind not handled by
                        // the switch adds no text of its own, but the closing question is still
                        // appended.
                        switch ( pre.PreFrameValidationError )
                        {
                            case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                                // Only this kind inserts the configuration name into its localized
                                // text through string.Format. The other kinds use their text as it
                                // is.
                                message += string.Format(
                                    FramingLocalizationUtils.GetString("globalMessageConfigurationNameFromPatrameterIsInvalid", ""), pre.ConfigurationName);
                                if ( byType )
                                {
                                    // FrameHostTypes is never filled in this class, so the by-type
                                    // listing relies on it being set from outside; if it is null,
                                    // the catch returns an empty message.
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    // In the per-host listing, each host's type name is written,
                                    // so hosts of the same type show as repeated lines.
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.LayerFramingIsDisabled:
                                // The localized text is appended directly, so any list of hosts
                                // follows straight after it on new lines.
                                message += FramingLocalizationUtils.GetString("globalMessageLayerFramingIsDisabled", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.PartFramingIsDisabled:
                                message += FramingLocalizationUtils.GetString("globalMessagePartFramingIsDisabled", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.ConfigurationNoLongerExists:
                                message += FramingLocalizationUtils.GetString(
                                    "globalMessageConfigurationNoLongerExists", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                                message += FramingLocalizationUtils.GetString(
                                    "globalMessageLayerHasNoConfigurationAssigned", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.LayerHasNoMaterialAssigned:
                                message += FramingLocalizationUtils.GetString(
                                    "globalMessageLayerHasNoMaterialAssigned", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.NoLayerTypeInWallType:
                                message += FramingLocalizationUtils.GetString(
                                    "globalMessageNoLayerTypeInWallType", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x =>
                                        message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                            case PreFrameValidationError.NoWallTypeInConfig:
                                message += FramingLocalizationUtils.GetString(
                                    "globalMessageNoTypeInConfig", "");
                                if ( byType )
                                {
                                    pre.FrameHostTypes.ForEach(x => message = message + "\n        * " + x.Name);
                                }
                                else
                                {
                                    pre.FrameHosts.ForEach(x => message = message + "\n        * " + x.FrameHost.ParentHost.GetHostObjectType().Name);
                                }

                                break;
                        }
                    }

                    // The closing question is added only when at least one error exists.
                    message += "\n\nHow do You want to proceed?";
               }
            }
            catch
            {
            }

            // If an exception interrupts the loop, the text built up to that point is returned
            // without the closing question.
            return message;
        }

        /// <summary>
        /// Empties the collected errors so a new round starts from nothing. Without this call,
        /// hosts from earlier rounds are merged into the same items and appear again in the next
        /// message.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

    }
}
