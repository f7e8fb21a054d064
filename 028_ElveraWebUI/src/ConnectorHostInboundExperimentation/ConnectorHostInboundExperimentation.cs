/*
 * Declares one inbound call that maps an ExperimentationRequest to an ExperimentationResponse,
 * along with the action wire strings getGates, getTreatments and logTreatment.
 */
namespace Elvera.WebUI.ConnectorHostInboundExperimentation;

public enum ExperimentationAction
{
    [System.Runtime.Serialization.EnumMember(Value = "getGates")]
    GetGates,
    [System.Runtime.Serialization.EnumMember(Value = "getTreatments")]
    GetTreatments,
    [System.Runtime.Serialization.EnumMember(Value = "logTreatment")]
    LogTreatment,
}

public interface IConnectorHostInboundExperimentation
{
    System.Threading.Tasks.Task<ExperimentationResponse> MakeExperimentationRequest(ExperimentationRequest request);
}
