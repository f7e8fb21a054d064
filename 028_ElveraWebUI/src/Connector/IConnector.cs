/*
 * Declares asynchronous document operations: an echo round trip, cancellation, reading text and
 * geometry, mapping text ranges to bounding boxes, setting the selected ranges and applying text
 * changes.
 */
using System.Threading.Tasks;

namespace Elvera.WebUI.Connector;

public interface IConnector
{
    Task<string> Echo(string request);
    
    Task Cancel(CancelRequest request);
    
    Task<GetDocumentTextResponse> GetDocumentText(GetDocumentTextRequest request);
    
    Task<GetDocumentGeometryResponse> GetDocumentGeometry(GetDocumentGeometryRequest request);
    
    Task<GetBoundingBoxesForTextRangesResponse> GetBoundingBoxesForTextRanges(GetBoundingBoxesForTextRangesRequest request);
    
    Task SetDocumentSelectedTextRanges(SetDocumentSelectedTextRangesRequest request);

    Task ApplyDocumentTextChange(ApplyDocumentTextChangeRequest request);
}
