/*
 * Generic contract to check for, read, write and remove one stored value of type T for each Word
 * document.
 */
using NetOffice.WordApi;

namespace Elvera.AddIn.Model.DocumentStorage
{
    public interface IDocumentStorage<T>
    {
        bool HasStoredData(Document doc);

        T GetValue(Document doc);

        void SetValue(Document doc, T obj);

        void RemoveStoredData(Document doc);
    }
}
