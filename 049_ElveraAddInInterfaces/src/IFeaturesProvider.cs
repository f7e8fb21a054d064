/*
 * Offers user and contextual feature sets both as observable streams and as direct Get... snapshot
 * calls.
 */
using System;

namespace Elvera.AddIn.Interfaces
{
    public interface IFeaturesProvider
    {
        IObservable<IUserFeatures> UserFeatures { get; }
        IObservable<IContextualFeatures> ContextualFeatures { get; }
        
        IUserFeatures GetUserFeatures();
        IContextualFeatures GetContextualFeatures();
    }
}
