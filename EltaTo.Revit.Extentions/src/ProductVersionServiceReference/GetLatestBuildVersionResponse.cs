namespace EltaTo.Revit.Extentions.ProductVersionServiceReference {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetLatestBuildVersionResponse {
        
        [MessageBodyMemberAttribute(Name="GetLatestBuildVersionResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetLatestBuildVersionResponseBody Body;
    }
}
