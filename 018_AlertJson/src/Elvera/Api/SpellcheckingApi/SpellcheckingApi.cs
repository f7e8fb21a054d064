/*
 * Builds spellchecking sessions for a document, each backed by a CapiSession that talks to the
 * CAPI service over a WebSocket. SpellcheckingApi holds the connection settings and credentials;
 * its genre, goals and background entry points each hand a SpellcheckingSession a factory function
 * rather than a ready session. Calling that factory runs capiSessionFactory, which creates a
 * CapiClientFactory; invoking that one opens a WebSocketWrapper and wraps it in a CapiClient. The
 * auth session and client strings are copied when a session is started, but the URL, origin-header
 * inputs and container id are read from the shared SpellcheckingApi fields only when a client is
 * built.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using AlertJson;
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Api.SessionManagement;
using Elvera.Api.SpellcheckingApi;
using Elvera.Api.WebSocket;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Microsoft.FSharp.Core;

namespace Elvera.Api.SpellcheckingApi
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class SpellcheckingApi : ISpellcheckingApi
    {
        /// <summary>
        /// Optional token passed to HttpReq.CreateOriginHeader for every client's origin header.
        /// </summary>
        internal FSharpOption<string> elveraEnrollmentToken;

        /// <summary>
        /// Supplies the client type, subtype and version strings sent with each session, and the
        /// version used in the origin header.
        /// </summary>
        internal EdCredential edCredential;

        /// <summary>
        /// Passed both to each CapiSession and into the origin header of each WebSocket connection.
        /// </summary>
        internal string containerId;

        /// <summary>
        /// Source of the WebSocket URL and the origin-header value read by CapiClientFactory.
        /// </summary>
        internal CapiConfig capiConfig;

        internal IAuthSession authSession;

        /// <summary>
        /// Stores the arguments as given, with no checks; all later sessions and clients share
        /// these fields.
        /// </summary>
        public SpellcheckingApi(IAuthSession authSession, CapiConfig capiConfig, EdCredential edCredential, string containerId, FSharpOption<string> elveraEnrollmentToken)
        {
            this.authSession = authSession;
            this.capiConfig = capiConfig;
            this.edCredential = edCredential;
            this.containerId = containerId;
            this.elveraEnrollmentToken = elveraEnrollmentToken;
        }

        /// <summary>
        /// The returned model keeps only this API, the document and the genre; no connection is
        /// made until StartSpellcheckingSession is called on it and the session runs its factory.
        /// </summary>
        IApiModel ISpellcheckingApi.CreateApiModel(DocumentId documentId, Genre genre)
        {
            return new SessionFactories.GenreApiModel(this, documentId, genre);
        }

        /// <summary>
        /// Same as the genre overload, except the model later sends the goals and no genre.
        /// </summary>
        IApiModel ISpellcheckingApi.CreateApiModel(DocumentId documentId, Goals goals)
        {
            return new SessionFactories.GoalsApiModel(this, documentId, goals);
        }

        /// <summary>
        /// Unlike the model-based paths, the checking toggles are fixed here rather than supplied
        /// by the caller.
        /// </summary>
        ISpellcheckingSession ISpellcheckingApi.StartBackgroundSpellcheckingSession(DocumentId documentId)
        {
            IAuthSession authSession = this.authSession;
            string clientSubType = edCredential.ClientSubtype;
            string clientVersion = edCredential.ClientVersion;
            // A null FSharpOption is F#'s None, so background sessions send no goals.
            FSharpOption<Goals> goals = null;
            // Only the sixth toggle is set; the same toggles reach both the CapiSession and the
            // CapiClientFactory it uses.
            CheckingToggles checkingToggles = new CheckingToggles(false, false, false, false, false, true, false, false);
            // Background sessions always use the General genre and the same 75000 value that the
            // genre and goals models pass.
            return new SpellcheckingSession(new SessionFactories.BackgroundCapiSessionFactory(this, documentId, authSession, clientSubType, clientVersion, goals, checkingToggles), Microsoft.FSharp.Core.FSharpOption<Genre>.Some(Genre.General), Microsoft.FSharp.Core.FSharpOption<int>.Some(75000));
        }

        IAuthSession ISpellcheckingApi.AuthSession => authSession;

        /// <summary>
        /// The attribute marks a curried signature: seven arguments first, then a unit, which is
        /// how the closure classes below call it from their Invoke.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 7, 1 })]
        internal ICapiSession capiSessionFactory(DocumentId _arg1, IAuthSession authSession, string clientName, string clientSubtype, string clientVersion, FSharpOption<Goals> goals, CheckingToggles checkingToggles, Unit unitVar7)
        {
            // Only the string inside the DocumentId is passed on to CapiSession.
            string item = _arg1.item;
            // A new client factory is made for each session, capturing that session's toggles; the
            // connection itself is opened only when the factory is invoked.
            FSharpFunc<Unit, ICapiClient> capiClientFactory = new SessionFactories.CapiClientFactory(this, checkingToggles);
            return new CapiSession(capiClientFactory, item, clientName, clientSubtype, clientVersion, authSession, containerId, goals, checkingToggles);
        }
    }
}

namespace AlertJson
{
    internal static partial class SessionFactories
    {
        [Serializable]
        internal sealed partial class GenreCapiSessionFactory : FSharpFunc<Unit, ICapiSession>
        {
            /// <summary>
            /// Captures everything capiSessionFactory needs except the unit argument, so each
            /// Invoke builds a fresh CapiSession from the same values.
            /// </summary>
            [DebuggerNonUserCode]
            internal GenreCapiSessionFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi @this, DocumentId documentId, CheckingToggles checkingToggles, IAuthSession authSession, string clientName, string clientSubtype, string clientVersion, FSharpOption<Goals> goals)
            {
                this.@this = @this;
                this.documentId = documentId;
                this.checkingToggles = checkingToggles;
                this.authSession = authSession;
                this.clientName = clientName;
                this.clientSubtype = clientSubtype;
                this.clientVersion = clientVersion;
                this.goals = goals;
            }

            public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;

            public DocumentId documentId;

            public CheckingToggles checkingToggles;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IAuthSession authSession;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientSubtype;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientVersion;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Goals> goals;

            /// <summary>
            /// Every call yields a new CapiSession; the captured auth session and client strings
            /// stay fixed even if the SpellcheckingApi fields change later.
            /// </summary>
            public override ICapiSession Invoke(Unit unitVar7)
            {
                return @this.capiSessionFactory(documentId, authSession, clientName, clientSubtype, clientVersion, goals, checkingToggles, unitVar7);
            }
        }

        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [Serializable]
        [SpecialName]
        internal sealed partial class GenreApiModel : IApiModel
        {
            /// <summary>
            /// Holds the owning API, the document and the genre chosen by CreateApiModel.
            /// </summary>
            [DebuggerNonUserCode]
            internal GenreApiModel(Elvera.Api.SpellcheckingApi.SpellcheckingApi @this, DocumentId documentId, Genre genre)
            {
                this.@this = @this;
                this.documentId = documentId;
                this.genre = genre;
            }

            public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;

            public DocumentId documentId;

            public Genre genre;

            /// <summary>
            /// Client name, subtype and version come from the credential at the moment this is
            /// called, so repeated calls can pick up a replaced credential.
            /// </summary>
            ISpellcheckingSession IApiModel.StartSpellcheckingSession(CheckingToggles checkingToggles)
            {
                IAuthSession authSession = @this.authSession;
                string clientName = @this.edCredential.ClientType;
                string clientSubType = @this.edCredential.ClientSubtype;
                string clientVersion = @this.edCredential.ClientVersion;
                // Goals are None on the genre path; the genre travels as the
                // SpellcheckingSession's second argument instead.
                FSharpOption<Goals> goals = null;
                return new SpellcheckingSession(new GenreCapiSessionFactory(@this, documentId, checkingToggles, authSession, clientName, clientSubType, clientVersion, goals), Microsoft.FSharp.Core.FSharpOption<Genre>.Some(genre), Microsoft.FSharp.Core.FSharpOption<int>.Some(75000));
            }

            /// <summary>
            /// Nothing to release; the model holds only references.
            /// </summary>
            void IDisposable.Dispose()
            {
            }
        }

        [Serializable]
        internal sealed partial class GoalsCapiSessionFactory : FSharpFunc<Unit, ICapiSession>
        {
            /// <summary>
            /// Same layout as GenreCapiSessionFactory; here the captured goals are Some, set by
            /// GoalsApiModel.
            /// </summary>
            [DebuggerNonUserCode]
            internal GoalsCapiSessionFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi @this, DocumentId documentId, CheckingToggles checkingToggles, IAuthSession authSession, string clientName, string clientSubtype, string clientVersion, FSharpOption<Goals> goals)
            {
                this.@this = @this;
                this.documentId = documentId;
                this.checkingToggles = checkingToggles;
                this.authSession = authSession;
                this.clientName = clientName;
                this.clientSubtype = clientSubtype;
                this.clientVersion = clientVersion;
                this.goals = goals;
            }

            public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;

            public DocumentId documentId;

            public CheckingToggles checkingToggles;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IAuthSession authSession;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientSubtype;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientVersion;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Goals> goals;

            /// <summary>
            /// Like the genre factory, each call produces a new CapiSession from the captured
            /// values.
            /// </summary>
            public override ICapiSession Invoke(Unit unitVar7)
            {
                return @this.capiSessionFactory(documentId, authSession, clientName, clientSubtype, clientVersion, goals, checkingToggles, unitVar7);
            }
        }

        [CompilationMapping(SourceConstructFlags.Closure)]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [Serializable]
        [SpecialName]
        internal sealed partial class GoalsApiModel : IApiModel
        {
            /// <summary>
            /// Stores the goals unwrapped; they are wrapped in Some only when a session starts.
            /// </summary>
            [DebuggerNonUserCode]
            internal GoalsApiModel(Elvera.Api.SpellcheckingApi.SpellcheckingApi @this, DocumentId documentId, Goals goals)
            {
                this.@this = @this;
                this.documentId = documentId;
                this.goals = goals;
            }

            public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;

            public DocumentId documentId;

            public Goals goals;

            /// <summary>
            /// Reads the credential strings at call time, as the genre model does.
            /// </summary>
            ISpellcheckingSession IApiModel.StartSpellcheckingSession(CheckingToggles checkingToggles)
            {
                IAuthSession authSession = @this.authSession;
                string clientName = @this.edCredential.ClientType;
                string clientSubType = @this.edCredential.ClientSubtype;
                string clientVersion = @this.edCredential.ClientVersion;
                // Wrapping in Some means the CapiSession receives these goals, unlike the genre
                // and background paths, which pass None.
                FSharpOption<Goals> goals = FSharpOption<Goals>.Some(this.goals);
                // The genre argument is null (None) here, so the goals replace a genre on this
                // path.
                return new SpellcheckingSession(new GoalsCapiSessionFactory(@this, documentId, checkingToggles, authSession, clientName, clientSubType, clientVersion, goals), null, Microsoft.FSharp.Core.FSharpOption<int>.Some(75000));
            }

            void IDisposable.Dispose()
            {
            }
        }

        [Serializable]
        internal sealed partial class BackgroundCapiSessionFactory : FSharpFunc<Unit, ICapiSession>
        {
            /// <summary>
            /// Takes no client name; Invoke supplies a fixed one instead of the credential's client
            /// type.
            /// </summary>
            [DebuggerNonUserCode]
            internal BackgroundCapiSessionFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi @this, DocumentId documentId, IAuthSession authSession, string clientSubtype, string clientVersion, FSharpOption<Goals> goals, CheckingToggles checkingToggles)
            {
                this.@this = @this;
                this.documentId = documentId;
                this.authSession = authSession;
                this.clientSubtype = clientSubtype;
                this.clientVersion = clientVersion;
                this.goals = goals;
                this.checkingToggles = checkingToggles;
            }

            public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;

            public DocumentId documentId;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IAuthSession authSession;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientSubtype;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string clientVersion;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Goals> goals;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CheckingToggles checkingToggles;

            public override ICapiSession Invoke(Unit unitVar7)
            {
                // Background sessions identify as "office_background" while still sending the
                // credential's subtype and version.
                return @this.capiSessionFactory(documentId, authSession, "office_background", clientSubtype, clientVersion, goals, checkingToggles, unitVar7);
            }
        }

        [Serializable]
        internal sealed partial class CapiClientFactory : FSharpFunc<Unit, ICapiClient>
        {
            /// <summary>
            /// Keeps a reference to the API rather than copies of its settings, so URL and header
            /// inputs are read at each Invoke.
            /// </summary>
            [DebuggerNonUserCode]
            internal CapiClientFactory(Elvera.Api.SpellcheckingApi.SpellcheckingApi @this, CheckingToggles checkingToggles)
            {
                this.@this = @this;
                this.checkingToggles = checkingToggles;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingApi @this;

            /// <summary>
            /// Only the latency-measurement flag of these toggles is used here, passed to the
            /// WebSocketWrapper.
            /// </summary>
            public CheckingToggles checkingToggles;

            public override ICapiClient Invoke(Unit unitVar0)
            {
                // The origin header combines the credential's client version, the container id,
                // the configured origin value and the optional enrollment token; each call opens a
                // separate transport.
                WebSocketWrapper transport = new WebSocketWrapper(@this.capiConfig._url, HttpReq.CreateOriginHeader(@this.edCredential.ClientVersion, @this.containerId, @this.capiConfig._originHeader, @this.elveraEnrollmentToken), checkingToggles._capiLatencyMeasurements);
                // The second argument is passed as false for every client built here.
                return new CapiClient(transport, false);
            }
        }
    }
}
