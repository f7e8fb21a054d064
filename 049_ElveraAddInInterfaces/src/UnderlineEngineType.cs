/*
 * Underline rendering choices; InDocument is zero and thus the default value.
 */
namespace Elvera.AddIn.Interfaces {
    public enum UnderlineEngineType {
        InDocument, 
        OnTopWindow,
        Rectangle
    }
}
