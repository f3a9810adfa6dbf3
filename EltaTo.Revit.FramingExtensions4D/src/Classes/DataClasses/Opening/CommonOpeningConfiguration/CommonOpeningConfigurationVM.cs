/*
 * Presents the common opening configuration choice as a single string-valued rule parameter.
 * Create lists this configuration's own name first and then every other framing configuration name
 * from the controller. It preselects the linked configuration, or the own name when none is
 * linked. When the value changes, the handler either clears the link and refreshes, or hands the
 * picked configuration to the manager, which copies its ranges and refreshes. The view model and
 * its manager both work on the FrameConfigurationInfo given to the constructor.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    public class CommonOpeningConfigurationVM : RuleParameterProviderBase
    {
        private MultiConfigController _configController;
        private CommonOpeningConfigurationManager _manager;
        private FrameConfigurationInfo _configuration;
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }
        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// The controller may be null here; Create(MultiConfigController) supplies it later, and
        /// the parameterless Create needs it set.
        /// </summary>
        public CommonOpeningConfigurationVM(MultiConfigController configController, FrameConfigurationInfo configuration) : base(null)
        {
            _configuration = configuration;
            _configController = configController;
            _manager = new CommonOpeningConfigurationManager(configuration, configController);
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionCommon", "");
            TAG = "CustomDisplayName";
        }
        

        /// <summary>
        /// Acts only while no controller is set, so once one is present later calls do nothing and
        /// the choices are not rebuilt by this path.
        /// </summary>
        public void Create(MultiConfigController configController)
        {
            if (_configController == null)
            {
                _configController = configController;
                _manager.SetConfigController(_configController);
                Create();
            }
        }

        public void Create()
        {
            // Each call starts a new collection and subscribes the handler to it, discarding any
            // choices built before.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            RuleParameters.PropertyChanged += PropertyChangedEventHandler;
            try
            {
                var framingConfigs = _configController.GetConfigs();
                var rpCus = new RuleParameterExtended
                {
                    Name = "CommonOpeningConfiguration",
                    Caption = "Use Opening Configurations from Framing Configuration:"
                };
                // The own name comes first and stands for no link; the loop skips it so it appears
                // only once.
                rpCus.AddKeyValue(_configuration.ConfigurationName, _configuration.ConfigurationName, "");
                foreach (var framConfig in framingConfigs)
                {
                    if (framConfig.ConfigurationName != _configuration.ConfigurationName)
                    {
                        rpCus.AddKeyValue(framConfig.ConfigurationName, framConfig.ConfigurationName, "");
                    }
                }

                rpCus.SetDataType(typeof(string));

                if (_configuration.CommonOpeningConfiguration != null)
                    rpCus.ValueString = _configuration.CommonOpeningConfiguration.ConfigurationName;
                else
                    rpCus.ValueString = _configuration.ConfigurationName;
                
                _ruleParameters.Add(rpCus);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Treats sender as the changed RuleParameterExtended and reacts only to the
        /// CommonOpeningConfiguration parameter; any exception is caught and ignored.
        /// </summary>
        private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                RuleParameterExtended rpSender = sender as RuleParameterExtended;

                if (rpSender.Name == "CommonOpeningConfiguration")
                {
                    string pickedFramingConfiguration = rpSender.ValueString;
                    if (pickedFramingConfiguration == _configuration.ConfigurationName)
                    {
                        // Clearing the link keeps the ranges copied earlier; Refresh rebuilds from
                        // whatever ranges the configuration holds now.
                        _configuration.CommonOpeningConfiguration = null;
                        _manager.Refresh();

                    }
                    else
                    {
                        // The picked name is matched against the controller's list, first match
                        // wins.
                        _manager.SetCommonOpeningConfiguration(_configController.GetConfigs().FirstOrDefault(x => x.ConfigurationName == pickedFramingConfiguration));
                    }
                }
                
            }
            catch
            {

            }
        }
    }
}
