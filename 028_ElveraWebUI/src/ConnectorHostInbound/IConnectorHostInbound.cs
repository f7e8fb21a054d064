/*
 * Declares the asynchronous calls served on the inbound side: document queries for text, geometry,
 * bounding boxes of text ranges and revision state; listing and fetching application contexts;
 * applying text changes and selections; and card pointer and close notifications. Echo returns a
 * string for the string it receives, and Cancel takes the CancelRequest shared with the outbound
 * interface.
 */
namespace Elvera.WebUI.ConnectorHostInbound;

public interface IConnectorHostInbound
{
    System.Threading.Tasks.Task<string> Echo(string request);
    System.Threading.Tasks.Task Cancel(Elvera.WebUI.ConnectorHostShared.CancelRequest request);
    System.Threading.Tasks.Task<GetDocumentTextResponse> GetDocumentText(GetDocumentTextRequest request);
    System.Threading.Tasks.Task<GetDocumentGeometryResponse> GetDocumentGeometry(GetDocumentGeometryRequest request);
    System.Threading.Tasks.Task<GetBoundingBoxesForTextRangesResponse> GetBoundingBoxesForTextRanges(GetBoundingBoxesForTextRangesRequest request);
    /// <summary>
    /// A call that returns a plain Task, like this one, reports only completion or failure and
    /// carries no result value.
    /// </summary>
    System.Threading.Tasks.Task SetDocumentSelectedTextRanges(SetDocumentSelectedTextRangesRequest request);
    System.Threading.Tasks.Task ApplyDocumentTextChange(ApplyDocumentTextChangeRequest request);
    System.Threading.Tasks.Task<ListApplicationContextsResponse> ListApplicationContexts(ListApplicationContextsRequest request);
    System.Threading.Tasks.Task<GetApplicationContextResponse> GetApplicationContext(GetApplicationContextRequest request);
    System.Threading.Tasks.Task<GetDocumentRevisionStateResponse> GetDocumentRevisionState(GetDocumentRevisionStateRequest request);
    System.Threading.Tasks.Task MouseDidEnterCard(MouseDidEnterCardRequest request);
    System.Threading.Tasks.Task MouseDidLeaveCard(MouseDidLeaveCardRequest request);
    System.Threading.Tasks.Task CardDidClose(CardDidCloseRequest request);
}
