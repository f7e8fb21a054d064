/*
 * Exposes the user's feature set, and a contextual variant combined with the host application,
 * both as streams and as one-off reads. The streams follow application.UserProfile and skip null
 * profiles. The Get methods read the profile's current Value and throw InvalidOperationException
 * while it or its UserFeatures is still null.
 */
using System;
using System.Reactive.Linq;
using Elvera.AddIn.Interfaces;

using Elvera.Batteries;

namespace Elvera.AddIn.Model
{
    public class FeaturesProvider : IFeaturesProvider
    {
        private readonly IAddInApplication application;

        public IObservable<IUserFeatures> UserFeatures { get; }

        public IObservable<IContextualFeatures> ContextualFeatures { get; }

        public FeaturesProvider(IAddInApplication application)
        {
            this.application = application.CheckIfNull("application");
            UserFeatures = application.UserProfile.Where(Obj.IsNotNull).Select(profile => profile.UserFeatures);
            // A new ContextualFeatures is built for each non-null profile the stream emits, so
            // subscribers get a fresh object each time.
            ContextualFeatures = application.UserProfile.Where(Obj.IsNotNull).Select(
                profile => new ContextualFeatures(profile.UserFeatures, this.application.HostApplication));
        }

        public IUserFeatures GetUserFeatures()
        {
            var features = application.UserProfile?.Value?.UserFeatures;
            if (features == null)
                throw new InvalidOperationException("UserFeatures is not initialized.");
            return features;
        }

        public IContextualFeatures GetContextualFeatures()
        {
            var features = application.UserProfile?.Value?.UserFeatures;
            if (features == null)
                throw new InvalidOperationException("UserFeatures is not initialized.");
            return new ContextualFeatures(features, application.HostApplication);
        }
    }
}
