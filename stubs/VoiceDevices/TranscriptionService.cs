// Stand-in for the speech-to-text server, which this machine cannot reach: it recognises no speech.
// It keeps the sessions the client opens, counts the audio each one sends, and answers every open
// session with the text dictated to it (Dictate), timed at the audio received so far.
using System.Collections.Generic;

namespace VoiceDevices
{
    public sealed class TranscriptionService
    {
        private readonly List<TranscriptionSession> _sessions = new List<TranscriptionSession>();

        public TranscriptionSession OpenSession(int sampleRate, int channels)
        {
            var session = new TranscriptionSession(sampleRate, channels, Close);
            lock (_sessions)
            {
                _sessions.Add(session);
            }

            return session;
        }

        /// <summary>
        /// What the server answers next: an open line while isFinal is false, the line's last
        /// version when it is true.
        /// </summary>
        public void Dictate(string text, bool isFinal)
        {
            TranscriptionSession[] sessions;
            lock (_sessions)
            {
                sessions = _sessions.ToArray();
            }

            foreach (var session in sessions)
            {
                session.Answer(text, isFinal);
            }
        }

        private void Close(TranscriptionSession session)
        {
            lock (_sessions)
            {
                _sessions.Remove(session);
            }
        }
    }
}
