namespace EltaTo.Revit.Extentions.ProductVersionServiceReference {
    using System.Diagnostics;
    using System.ServiceModel;
    
    
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SoftwareInformationSoapClient : System.ServiceModel.ClientBase<SoftwareInformationSoap>, SoftwareInformationSoap {
        
        public SoftwareInformationSoapClient() {
        }
        
        public SoftwareInformationSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SoftwareInformationSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoftwareInformationSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoftwareInformationSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetLatestBuildVersionResponse SoftwareInformationSoap.GetLatestBuildVersion(GetLatestBuildVersionRequest request) {
            return base.Channel.GetLatestBuildVersion(request);
        }
        
        public string GetLatestBuildVersion(string PackageId) {
            GetLatestBuildVersionRequest inValue = new GetLatestBuildVersionRequest();
            inValue.Body = new GetLatestBuildVersionRequestBody();
            inValue.Body.PackageId = PackageId;
            GetLatestBuildVersionResponse retVal = ((SoftwareInformationSoap)(this)).GetLatestBuildVersion(inValue);
            return retVal.Body.GetLatestBuildVersionResult;
        }
    }
}
