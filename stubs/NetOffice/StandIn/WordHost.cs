// Stand-in for Office's object model: a running Word, with what its user does (open, type,
// select, right-click, save, print, close, resize) and the events Word raises for it.
using System;
using System.Collections.Generic;
using System.Linq;
using NetOffice.WordApi;

namespace NetOffice.StandIn
{
    /// <summary>
    /// A running Word. The object itself is what Word hands an add-in as its application (wrap it
    /// with <c>new NetOffice.WordApi.Application(null, host)</c>); its public methods are what a
    /// user does, and raise the events Word raises for them.
    /// </summary>
    public sealed class WordHost : IOfficeApplication
    {
        private static readonly List<WordHost> Running = new List<WordHost>();
        private readonly List<WordDoc> documents = new List<WordDoc>();
        private int newDocumentCount;

        public WordHost(string version = "16.0")
            : this(version, true)
        {
        }

        /// <summary>A Word that is not found as a running Word (the one Outlook edits mails with).</summary>
        internal WordHost(string version, bool running)
        {
            Version = version;
            if (running)
            {
                lock (Running)
                {
                    Running.Add(this);
                }
            }
        }

        public string Name => "Microsoft Word";

        public string Version { get; }

        public string Caption => "Word";

        public bool Visible { get; set; } = true;

        public IReadOnlyList<WordDoc> Documents => documents;

        public WordWin ActiveWindow { get; private set; }

        public WordDoc ActiveDocument => ActiveWindow?.Document;

        /// <summary>Word's option "Show Paste Options button when content is pasted".</summary>
        public bool DisplayPasteOptions { get; set; } = true;

        public bool ScreenUpdating { get; set; } = true;

        /// <summary>How often the screen was redrawn on request.</summary>
        public int ScreenRefreshCount { get; internal set; }

        /// <summary>The name of the custom undo record being recorded, if any.</summary>
        public string OpenUndoRecord { get; internal set; }

        internal WindowSelectionChangeEventHandler WindowSelectionChange;
        internal WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        internal DocumentBeforeCloseEventHandler DocumentBeforeClose;
        internal DocumentBeforeSaveEventHandler DocumentBeforeSave;
        internal DocumentBeforePrintEventHandler DocumentBeforePrint;
        internal WindowSizeEventHandler WindowSize;
        internal DocumentEventHandler DocumentOpen;
        internal DocumentEventHandler NewDocument;
        internal WindowDeactivateEventHandler WindowDeactivate;

        /// <summary>The Word most recently started and not quit, as a running Word is found.</summary>
        internal static WordHost ActiveInstance
        {
            get
            {
                lock (Running)
                {
                    return Running.LastOrDefault();
                }
            }
        }

        /// <summary>Opens a document from a file (named by path) holding text, in a new window.</summary>
        public WordDoc Open(string fullName, string text)
        {
            var doc = AddDocument(fullName, text);
            DocumentOpen?.Invoke(new Document(null, doc));
            return doc;
        }

        /// <summary>Creates a new document holding text, in a new window.</summary>
        public WordDoc New(string text = "")
        {
            var doc = AddDocument("Document" + ++newDocumentCount, text);
            NewDocument?.Invoke(new Document(null, doc));
            return doc;
        }

        /// <summary>Brings a window to the front; the one that was in front is deactivated.</summary>
        public void Activate(WordWin window)
        {
            var previous = ActiveWindow;
            if (previous == window)
            {
                return;
            }

            ActiveWindow = window;
            if (previous != null && !previous.Document.Closed)
            {
                WindowDeactivate?.Invoke(new Document(null, previous.Document), new Window(null, previous));
            }
        }

        /// <summary>Moves the selection of the active window (a click or a drag).</summary>
        public void Select(int start, int end)
        {
            var window = RequireActiveWindow();
            window.Selection.SetRange(start, end);
            WindowSelectionChange?.Invoke(new Selection(null, window.Selection));
        }

        /// <summary>Types text over the selection of the active window (Word raises no event for typing).</summary>
        public void Type(string text) => RequireActiveWindow().Selection.TypeText(text);

        /// <summary>Deletes the selection, or the character before the insertion point.</summary>
        public void Backspace() => RequireActiveWindow().Selection.TypeBackspace();

        /// <summary>Right-clicks the selection; true when an add-in cancelled the context menu.</summary>
        public bool RightClick()
        {
            var cancel = false;
            WindowBeforeRightClick?.Invoke(new Selection(null, RequireActiveWindow().Selection), ref cancel);
            return cancel;
        }

        /// <summary>Saves a document; false when an add-in cancelled.</summary>
        public bool Save(WordDoc doc)
        {
            var saveAsUi = false;
            var cancel = false;
            DocumentBeforeSave?.Invoke(new Document(null, doc), ref saveAsUi, ref cancel);
            if (!cancel)
            {
                doc.Saved = true;
            }

            return !cancel;
        }

        /// <summary>Prints a document; false when an add-in cancelled.</summary>
        public bool Print(WordDoc doc)
        {
            var cancel = false;
            DocumentBeforePrint?.Invoke(new Document(null, doc), ref cancel);
            return !cancel;
        }

        /// <summary>Closes a document and its windows; false when an add-in cancelled.</summary>
        public bool Close(WordDoc doc)
        {
            var cancel = false;
            DocumentBeforeClose?.Invoke(new Document(null, doc), ref cancel);
            if (cancel)
            {
                return false;
            }

            Remove(doc);
            return true;
        }

        /// <summary>Moves or resizes a window (in points).</summary>
        public void Resize(WordWin window, int left, int top, int width, int height)
        {
            window.Left = left;
            window.Top = top;
            window.Width = width;
            window.Height = height;
            WindowSize?.Invoke(new Document(null, window.Document), new Window(null, window));
        }

        /// <summary>Closes every document and ends this Word.</summary>
        public void Quit()
        {
            foreach (var doc in documents.ToList())
            {
                Close(doc);
            }

            lock (Running)
            {
                Running.Remove(this);
            }
        }

        internal WordDoc AddDocument(string fullName, string text)
        {
            var doc = new WordDoc(this, fullName, text);
            documents.Add(doc);
            var window = new WordWin(doc);
            doc.WindowList.Add(window);
            Activate(window);
            return doc;
        }

        /// <summary>Closes a document without asking anyone.</summary>
        internal void Remove(WordDoc doc)
        {
            documents.Remove(doc);
            doc.Closed = true;
            if (ActiveWindow?.Document == doc)
            {
                ActiveWindow = documents.LastOrDefault()?.WindowList.FirstOrDefault();
            }
        }

        private WordWin RequireActiveWindow() =>
            ActiveWindow ?? throw new InvalidOperationException("Word has no open document.");

        /// <summary>Screen pixels per inch; a point is 1/72 inch.</summary>
        internal const float PixelsPerInch = 96f;

        internal static float PixelsToPoints(float pixels) => pixels * 72f / PixelsPerInch;

        internal static float PointsToPixels(float points) => points * PixelsPerInch / 72f;

        /// <summary>Word counts 12 points to a line.</summary>
        internal static float PointsToLines(float points) => points / 12f;
    }
}
