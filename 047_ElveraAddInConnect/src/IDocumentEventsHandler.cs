/*
 * Word document and window event callbacks; the cancel and saveAsUI flags are passed by reference
 * so a handler can set them.
 */
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect;

public interface IDocumentEventsHandler
{
	void WordDocumentBeforeClose(Document doc, ref bool cancel);

	void WordDocumentOpen(Document document);

	void WordDocumentBeforePrint(Document doc, ref bool cancel);

	void WordDocumentBeforeSave(Document doc, ref bool saveAsUI, ref bool cancel);

	void WordWindowBeforeRightClick(Selection sel, ref bool cancel);

	void WordWindowSelectionChange(Selection sel);
}
