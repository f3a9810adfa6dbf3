namespace EltaTo.Revit.Extentions.ProductVersionServiceReference {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetLatestBuildVersionRequestBody {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string PackageId;
    }
}
