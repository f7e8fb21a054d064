/*
 * Keeps a live text and a committed text under one lock and turns their differences into operation
 * lists. UpdateText diffs each new text against the live one. Commit diffs the committed text
 * against the live one, queues those operations as a numbered batch and makes the live text the
 * committed one. Finish marks a version done and trims old finished batches from the front.
 * GetTextOperations returns every queued operation after a version, plus any uncommitted changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Utils;

namespace Elvera.Services.CoreApi.Session
{
    public class UpdateQueueOld : TextCheckingQueueBase
    {
        private readonly object _lock = new object();

        /// <summary>
        /// Batches in version order: index i holds version _baseVersion + i.
        /// </summary>
        private readonly List<Batch> _batchQueue = new List<Batch>();

        private string _currentText = "";
        private string _commitedText = "";
        /// <summary>
        /// Version of the batch at the head of _batchQueue.
        /// </summary>
        private int _baseVersion;

        public string CurrentText
        {
            get
            {
                lock (_lock)
                    return _currentText;
            }
        }

        public List<CapiTextOperation> UpdateText(string text)
        {
            lock (_lock)
            {
                // Unchanged text yields null, not an empty list.
                if (_currentText == text)
                    return null;

                List<CapiTextOperation> textOperations = TextDiffUtils.CalculateCapiTextDiff(_currentText, text);
                _currentText = text;
                return textOperations;
            }
        }

        public Changeset? Commit()
        {
            lock (_lock)
            {
                if (_currentText == _commitedText)
                    return null;

                var batch = new Batch();

                batch.Operations = TextDiffUtils.CalculateCapiTextDiff(_commitedText, _currentText);
                var changeset = new Changeset
                {
                    Operations = batch.Operations,
                    Version = _baseVersion + _batchQueue.Count,
                    PreviousTextLength = _commitedText.Length
                };

                _batchQueue.Add(batch);
                _commitedText = _currentText;

                return changeset;
            }
        }

        public void Finish(int version)
        {
            lock (_lock)
            {
                DateTime currentTime = DateTime.UtcNow;
                // Accepts only queued versions, e.g. base 3 with two batches allows 3 and 4.
                if (version < _baseVersion || version >= _baseVersion + _batchQueue.Count)
                    throw new InvalidOperationException();

                _batchQueue[version - _baseVersion].Finished = true;

                // TakeWhile stops at the first unfinished or newer batch, so only a front run is
                // removed and version - _baseVersion still indexes correctly; e.g. [old finished,
                // unfinished, old finished] removes one and bumps the base by one.
                var removeCounter = _batchQueue.TakeWhile(x => x.Finished && currentTime - x.Timestamp > TimeSpan.FromSeconds(60))
                    .Count();
                if (removeCounter > 0)
                {
                    _batchQueue.RemoveRange(0, removeCounter);
                    _baseVersion += removeCounter;
                }
            }
        }

        public override List<CapiTextOperation> GetTextOperations(int version)
        {
            lock (_lock)
            {
                if (version < _baseVersion || version >= _baseVersion + _batchQueue.Count)
                    throw new InvalidOperationException();

                if (version == _baseVersion + _batchQueue.Count && _currentText == _commitedText)
                    return new List<CapiTextOperation>();

                // Skips the given version's own batch and everything before it.
                List<CapiTextOperation> operations = _batchQueue.Skip(version - _baseVersion + 1).SelectMany(x => x.Operations).ToList();
                // Uncommitted edits are appended as a diff from the committed text.
                if (_currentText != _commitedText)
                    operations.AddRange(TextDiffUtils.CalculateCapiTextDiff(_commitedText, _currentText));

                return operations;
            }
        }

        /// <summary>
        /// This runs under the lock and keeps _currentText, so the next commit diffs the current
        /// text against empty.
        /// </summary>
        public void Reset()
        {
            lock (_lock)
            {
                _batchQueue.Clear();
                // Numbering restarts at zero, so versions handed out earlier no longer refer to
                // the same batches.
                _baseVersion = 0;
                _commitedText = "";
            }
        }

        private class Batch
        {
            public List<CapiTextOperation> Operations = new List<CapiTextOperation>();
            public bool Finished;
            /// <summary>
            /// Set when Commit creates the batch; Finish measures its 60-second age from here.
            /// </summary>
            public DateTime Timestamp = DateTime.UtcNow;
        }
    }
}
