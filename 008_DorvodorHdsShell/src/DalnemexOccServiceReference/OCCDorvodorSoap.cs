namespace Dorvodor.Hds.Shell.DalnemexOccServiceReference
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://occ-service.example/OCCAPI/SOAP/OCCDorvodor", ConfigurationName="DalnemexOccServiceReference.OCCDorvodorSoap")]
	public interface OCCDorvodorSoap
	{
		[System.ServiceModel.OperationContractAttribute(Action="http://occ-service.example/OCCAPI/SOAP/OCCDorvodor/SubmitVHR", ReplyAction="*")]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		string SubmitVHR(string APIKey, string VHR);

		[System.ServiceModel.OperationContractAttribute(Action="http://occ-service.example/OCCAPI/SOAP/OCCDorvodor/SubmitVHR", ReplyAction="*")]
		System.Threading.Tasks.Task<string> SubmitVHRAsync(string APIKey, string VHR);

		[System.ServiceModel.OperationContractAttribute(Action="http://occ-service.example/OCCAPI/SOAP/OCCDorvodor/SubmitWAC", ReplyAction="*")]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		string SubmitWAC(string APIKey, string WAC);

		[System.ServiceModel.OperationContractAttribute(Action="http://occ-service.example/OCCAPI/SOAP/OCCDorvodor/SubmitWAC", ReplyAction="*")]
		System.Threading.Tasks.Task<string> SubmitWACAsync(string APIKey, string WAC);
	}
}
