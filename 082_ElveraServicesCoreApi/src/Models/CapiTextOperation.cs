/*
 * One text edit: insert or delete Text at character Position.
 */
namespace Elvera.Services.CoreApi.Models
{
    public struct CapiTextOperation
    {
        public OperationType Type;
        public int Position;
        public string Text;

        public enum OperationType
        {
            Insert,
            Delete
        }
    }
}
