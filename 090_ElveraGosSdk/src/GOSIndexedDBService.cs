/*
 * Routes incoming IndexedDB protocol messages to an IGOSIndexedDB implementation and reports each
 * outcome through a callback. SendMessage matches the action string and hands DispatchMessage two
 * generic types (request and response), the payload, the caller's completion handler and a
 * factory. The factory takes the implementation and returns a handler that starts the matching
 * Task-returning method and turns its outcome into a GOSResult. Every operation follows the same
 * pattern, so adding one means adding a case pair, a DispatchMessage call with the right
 * request/response types, and the same two continuations. Actions that match no case go to
 * UnknownMessage.
 */
using System;
using System.Threading.Tasks;

using static Elvera.Gos.Sdk.GOSIndexedDBTypes;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// A component with the service role.
    /// </summary>
    public sealed class GOSIndexedDBService : GOSComponentService<IGOSIndexedDB>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GOSIndexedDBService"/> class.
        /// </summary>
        public GOSIndexedDBService(IGOSIndexedDB implementation) : base(implementation)
        {
        }

        /// <inheritdoc />
        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler) {
            // A C# switch on a string compares ordinally and is case-sensitive, so "Get" or
            // "host.IndexedDB.get" matches no case and falls to default. A null action also
            // reaches default, because a null string matches no constant case.
            switch (action) {
                // Each operation is accepted under two spellings: the bare method name and the
                // same name with the "host.indexedDB." prefix. Both labels share one body, so a
                // change made under one spelling applies to both.
                case "beginVersionChange":
                case "host.indexedDB.beginVersionChange":
                    // The generic arguments give the request type the handler receives and the
                    // response type it reports. The lambda does not call the implementation
                    // directly. It returns a (request, completion) delegate that DispatchMessage
                    // invokes with a typed request and its own completion callback.
                    DispatchMessage<VersionChangeRequest, VersionChangeResponse>(implementation => {
                        return (request, completion) => {
                            // The implementation's task is started first, and the continuations
                            // are attached afterwards. ContinueWith still schedules a continuation
                            // when the task has already finished, so a synchronously completed
                            // task is reported as well.
                            var task = implementation.BeginVersionChange(request);
                            // Reading t.Result here never blocks and never throws, because
                            // OnlyOnRanToCompletion runs this continuation only when the task
                            // succeeded. For a completed or faulted task, exactly one of the two
                            // continuations runs.
                            task.ContinueWith(t => {
                                completion(GOSResult<VersionChangeResponse, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            // t.Exception is an AggregateException that wraps whatever the
                            // implementation threw. Consumers of the Failure value must look at
                            // its inner exceptions to find the original error.
                            task.ContinueWith(t => {
                                completion(GOSResult<VersionChangeResponse, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "finishVersionChange":
                case "host.indexedDB.finishVersionChange":
                    // Finishing a version change has no response data. GOSNothing takes the place
                    // of a response type so the same GOSResult shape can still carry success.
                    DispatchMessage<FinishVersionChangeRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.FinishVersionChange(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "createObjectStore":
                case "host.indexedDB.createObjectStore":
                    // The schema operations (creating or deleting object stores and indexes,
                    // including full-text indexes) all report GOSNothing on success. Only the
                    // failure case carries information for them.
                    DispatchMessage<CreateObjectStoreRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.CreateObjectStore(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "deleteObjectStore":
                case "host.indexedDB.deleteObjectStore":
                    DispatchMessage<DeleteObjectStoreRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.DeleteObjectStore(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "createIndex":
                case "host.indexedDB.createIndex":
                    DispatchMessage<CreateIndexRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.CreateIndex(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "createFullTextIndex":
                case "host.indexedDB.createFullTextIndex":
                    DispatchMessage<CreateFullTextIndexRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.CreateFullTextIndex(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "deleteIndex":
                case "host.indexedDB.deleteIndex":
                    DispatchMessage<DeleteIndexRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.DeleteIndex(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "connect":
                case "host.indexedDB.connect":
                    // Connect is one of the operations that returns a real response object
                    // (ConnectResponse). Its Success value passes t.Result through as it is.
                    DispatchMessage<ConnectRequest, ConnectResponse>(implementation => {
                        return (request, completion) => {
                            var task = implementation.Connect(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<ConnectResponse, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<ConnectResponse, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "disconnect":
                case "host.indexedDB.disconnect":
                    DispatchMessage<DisconnectRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            // Disconnect mirrors Connect but reports only success or failure, with
                            // GOSNothing as the result.
                            var task = implementation.Disconnect(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "set":
                case "host.indexedDB.set":
                    // Set, Get and Delete each carry a dedicated response type. Together with
                    // BeginVersionChange and Connect, they are the cases whose Success value holds
                    // data rather than GOSNothing.
                    DispatchMessage<SetRequest, SetResponse>(implementation => {
                        return (request, completion) => {
                            var task = implementation.Set(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<SetResponse, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<SetResponse, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "get":
                case "host.indexedDB.get":
                    DispatchMessage<GetRequest, GetResponse>(implementation => {
                        return (request, completion) => {
                            var task = implementation.Get(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GetResponse, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GetResponse, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "delete":
                case "host.indexedDB.delete":
                    DispatchMessage<DeleteRequest, DeleteResponse>(implementation => {
                        return (request, completion) => {
                            var task = implementation.Delete(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<DeleteResponse, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<DeleteResponse, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                default:
                    // UnknownMessage receives the original action, payload and completion handler
                    // unchanged. How an unrecognised action is answered is decided there, not in
                    // this switch.
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
