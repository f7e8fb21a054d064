using System.Collections.Generic;
using Elvera.Common.Batteries.Events;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Messages;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Utils;
using Newtonsoft.Json.Linq;

namespace Elvera.Services.CoreApi.Session.Dlp
{
    /// <summary>
    /// A connection that sends the service the masked text only. It follows the text through the
    /// submitted edits, masks the whole of it each time, and submits the edits between the masked
    /// text before and after instead; a pattern typed one character at a time is masked once it
    /// is whole. As masking keeps the length, the service's positions hold for the real text.
    /// Other messages and everything received pass unchanged.
    /// </summary>
    public class SanitizedCapiConnectionWrapper : ICapiConnection
    {
        private readonly ICapiConnection _connection;
        private readonly DataSanitizer _dataSanitizer;
        private readonly object _lock = new object();

        private string _text = "";
        private string _sanitizedText = "";

        public SanitizedCapiConnectionWrapper(ICapiConnection connection, DataSanitizer dataSanitizer)
        {
            _connection = connection;
            _dataSanitizer = dataSanitizer;
        }

        public event Event Opened
        {
            add => _connection.Opened += value;
            remove => _connection.Opened -= value;
        }

        public event Event<CloseEvent> Closed
        {
            add => _connection.Closed += value;
            remove => _connection.Closed -= value;
        }

        public event Event<JObject> MessageReceived
        {
            add => _connection.MessageReceived += value;
            remove => _connection.MessageReceived -= value;
        }

        public void Open() => _connection.Open();

        public void Close() => _connection.Close();

        public int Send(CapiMessage message)
        {
            if (!(message is SubmitOtMessage submit))
            {
                return _connection.Send(message);
            }

            lock (_lock)
            {
                // Revision 0 starts the text anew, from empty.
                if (submit.Rev == 0)
                {
                    _text = "";
                    _sanitizedText = "";
                }

                _text = Apply(_text, submit.Operations);
                var sanitizedText = _dataSanitizer.Sanitize(_text);
                var sanitizedSubmit = new SubmitOtMessage
                {
                    Rev = submit.Rev,
                    Operations = TextDiffUtils.CalculateCapiTextDiff(_sanitizedText, sanitizedText),
                };
                _sanitizedText = sanitizedText;
                return _connection.Send(sanitizedSubmit);
            }
        }

        public void Dispose() => _connection.Dispose();

        private static string Apply(string text, IEnumerable<CapiTextOperation> operations)
        {
            foreach (var operation in operations)
            {
                text = operation.Type == CapiTextOperation.OperationType.Insert
                    ? text.Insert(operation.Position, operation.Text)
                    : text.Remove(operation.Position, operation.Text.Length);
            }

            return text;
        }
    }
}
