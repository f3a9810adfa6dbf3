namespace EltaTo.Revit.Extentions.ProductVersionServiceReference {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="ProductVersionServiceReference.SoftwareInformationSoap")]
    public interface SoftwareInformationSoap {
        
        [OperationContractAttribute(Action="http://tempuri.org/GetLatestBuildVersion", ReplyAction="*")]
        GetLatestBuildVersionResponse GetLatestBuildVersion(GetLatestBuildVersionRequest request);
    }
}
