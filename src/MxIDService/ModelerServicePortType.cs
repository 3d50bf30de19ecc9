using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Web.Configuration;
using System.Xml.Serialization;

namespace Zenranix.Modeler.MxIDService
{
	[ServiceContractAttribute(Namespace = "urn:mxid", ConfigurationName = "Zenranix.Modeler.MxIDService.ModelerServicePortType")] [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")] public interface ModelerServicePortType
	{
		[OperationContractAttribute(Action = "urn:mxidIsAuthorizedFor", ReplyAction = "*")] [XmlSerializerFormatAttribute] IsAuthorizedForResponse1 IsAuthorizedFor(IsAuthorizedForRequest request);
		[OperationContractAttribute(Action = "urn:mxidGetTellAFriendText", ReplyAction = "*")] [XmlSerializerFormatAttribute] GetTellAFriendTextResponse1 GetTellAFriendText(GetTellAFriendTextRequest request);
		[OperationContractAttribute(Action = "urn:mxidGetTrialCloudLocation", ReplyAction = "*")] [XmlSerializerFormatAttribute] GetTrialCloudLocationResponse1 GetTrialCloudLocation(GetTrialCloudLocationRequest request);
	}
}
