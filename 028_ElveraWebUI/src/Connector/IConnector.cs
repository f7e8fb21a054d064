using System.Runtime.Serialization;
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

public enum HeadingAttribute
{
    /// <summary>
    /// Each numeric value equals its heading level, so a level from 1 to 6 casts directly. Zero
    /// matches no member.
    /// </summary>
    [EnumMember(Value = "h1")] H1 = 1,
    [EnumMember(Value = "h2")] H2 = 2,
    [EnumMember(Value = "h3")] H3 = 3,
    [EnumMember(Value = "h4")] H4 = 4,
    [EnumMember(Value = "h5")] H5 = 5,
    [EnumMember(Value = "h6")] H6 = 6
}

public enum ListAttribute
{
    /// <summary>
    /// Values are implicit: Number is 0, so default(ListAttribute) is Number.
    /// </summary>
    [EnumMember(Value = "number")] Number,
    [EnumMember(Value = "bullet")] Bullet
}
