/*
 * Handles Apply on the framing configuration window. It reads the window's current configuration,
 * writes the WPF model into the document and hides the window. It then runs the filtered framing
 * service on the framing task executor inside the global transaction, and shows the window again
 * afterwards. StaticInstance points at the manager that last opened the window fresh. Exceptions
 * at every level are swallowed, so Apply reports nothing to the caller.
 */
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Revit.Extentions.InsertElements;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Forms;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ApplyConfigurationManager : ApplyConfigurationManagerBase
    {
		/// <summary>
		/// Assigned in OnFirstTimeShowing, which runs only when the shared window was not already
		/// open.
		/// </summary>
		public static ApplyConfigurationManager StaticInstance;
        public ApplyConfigurationManager(MainWindow window, UIApplication uiApp) : 
            base ( window, uiApp)
        {

        }

        protected override void OnApply()
        {
            FrameConfigurationInfo config;
            try
            {
                config = GetFramingConfig();
                // With a null configuration nothing is written or hidden, and the window stays as
                // it is.
                if (config != null)
                {

                    _window?.WPF?.UpdateModel(_uiDoc.Document);
                    _window?.Hide();
					try 
					{
                    // If no executor is returned, the work never runs and the window stays hidden.
                    var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                    executor?.Invoke(
                        ()=>
                        {
                            // The empty catch lets the commit and the reshow of the window run
                            // even when framing throws.
                            GlobalTransaction.StartTransaction();
                            try
                            {
                                var service = new FilteredFramingService(_uiDoc, config, ConfigurationPickMode.ByFrameLayerType, null, ApplyFramingConfigurationSource.Frame);
                                // The frames this creates are discarded, because only the side
                                // effects on the document are needed here.
                                service.FrameLayers(out _);
                            }
                            catch
                            {
                            }
                            GlobalTransaction.CommitTransactionWallPlus();
                            _window.Show();

                        });
					}
					catch { }

                }
            }
            catch
            {
                
            }
        }
		
		         protected override void OnFirstTimeShowing()
        {
            StaticInstance = this;
        }

        public FrameConfigurationInfo GetFramingConfig()
        {
            return _window.CurrentConfiguration;
        }
    }
}
