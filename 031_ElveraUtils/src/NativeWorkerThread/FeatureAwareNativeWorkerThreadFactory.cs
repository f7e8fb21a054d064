/*
 * Creates named worker threads through an internal factory and, when creation succeeds, gives each
 * thread the shared feature availability provider and a throttled reporter writing to info
 * storage. A failed creation comes back as the Left exception without either setter being called.
 */
using System;
using System.Threading;
using Elvera.Common.Abstractions;
using Elvera.Common.Logging;
using Elvera.Desktop.Features;
using Elvera.Tracking;
using LanguageExt;

namespace Elvera.Utils.NativeWorkerThread
{
    public class FeatureAwareNativeWorkerThreadFactory : IWorkerThreadFactory
    {
        private readonly NamedWorkerThreadFactory _namedWorkerThreadFactory;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private readonly IInfoStorage _infoStorage;
        private readonly IDateTimeProvider _dateTimeProvider;

        public FeatureAwareNativeWorkerThreadFactory(IFeatureAvailabilityProvider featureAvailabilityProvider, IInfoStorage infoStorage, IDateTimeProvider dateTimeProvider)
        {
            _namedWorkerThreadFactory = new NamedWorkerThreadFactory();
            _featureAvailabilityProvider = featureAvailabilityProvider;
            _infoStorage = infoStorage;
            _dateTimeProvider = dateTimeProvider;
        }

        public Either<Exception, IWorkerThread> GetWorkerThread(string name, ApartmentState apartmentState)
        {
            return _namedWorkerThreadFactory
                .GetWorkerThread(name, apartmentState)
                .Map<IWorkerThread>(thread =>
                {
                    thread.SetFeatureAvailabilityProvider(_featureAvailabilityProvider);
                    // A new reporter is built on every call, so throttling state is not shared
                    // between threads, while the storage and clock instances are shared.
                    thread.SetReporter(new ThrottledInfoStorageReporter(_infoStorage, _dateTimeProvider));
                    return thread;
                });
        }
    }
}
