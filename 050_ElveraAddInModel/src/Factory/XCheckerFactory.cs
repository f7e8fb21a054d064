/*
 * Creates XChecker instances for a given API model. Five dependencies are null-checked once with
 * Guard at construction: units, features provider, document tracking provider, user settings and
 * add-in application. Every checker this factory creates shares them, while apiModel is passed
 * through unchecked on each call.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Api.Interfaces;
using Elvera.AddIn.Model;
using Elvera.Batteries;

namespace Elvera.AddIn.Model.Factory
{
    public class XCheckerFactory : IXCheckerFactory
    {
        private readonly IXUnits units;
        private readonly IFeaturesProvider featuresProvider;
        private readonly IDocumentTrackingProvider childTrackingProvider;
        private readonly IUserSettings userSettings;
        private readonly IAddInApplication addInApplication;

        public XCheckerFactory(IXUnits units,
            IFeaturesProvider featuresProvider,
            IDocumentTrackingProvider childTrackingProvider,
            IUserSettings userSettings,
            IAddInApplication addInApplication)
        {
            this.units = Guard.CheckIfNull(units, nameof(units));
            this.featuresProvider = Guard.CheckIfNull(featuresProvider, nameof(featuresProvider));
            this.childTrackingProvider =
                Guard.CheckIfNull(childTrackingProvider, nameof(childTrackingProvider));
            this.userSettings = Guard.CheckIfNull(userSettings, nameof(userSettings));
            this.addInApplication = Guard.CheckIfNull(addInApplication, nameof(addInApplication));
        }

        public IXChecker CreateChecker(IApiModel apiModel)
        {
            // childTrackingProvider is passed to XChecker in the document tracking provider
            // position.
            return new XChecker(units, apiModel, featuresProvider, childTrackingProvider, userSettings, addInApplication);
        }
    }
}
