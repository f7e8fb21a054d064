/*
 * Builds one child add-in instance per Word document through the Ninject kernel, pairs it with a
 * task pane, and tears it down again. Each call resolves a new task pane, except in Outlook inline
 * mode. There, one pane held by the factory is reused and pointed at the current window before the
 * child instance is resolved with it.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Office;
using Ninject;
using Ninject.Activation;
using Ninject.Activation.Caching;
using Ninject.Parameters;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    class AddInChildInstanceFactory : IAddInChildInstanceFactory
    {
        private readonly IContext context;

        /// <summary>
        /// Stays null until the first inline request; after that, every inline call gets this same
        /// pane.
        /// </summary>
        private IElveraTaskPane gtpOutlookInline; // cache to avoid re-creating in context of same Outlook instance

        public AddInChildInstanceFactory(IContext context)
        {
            this.context = context;
        }

        public IAddInChildInstance CreateAddInChildInstance(IChildInstanceEvents childInstanceEvents, Document doc,
            IOfficeWindow officeWindow, IDocumentSpecificTrackingClient childTracking)
        {
            IElveraTaskPane generateGtp()
            {
                return context.Kernel.Get<IElveraTaskPane>(new ConstructorArgument("officeWindow", officeWindow));
            }

            var isOutlookInline = officeWindow?.IsOutlookInline ?? false;
            if (isOutlookInline)
                gtpOutlookInline = gtpOutlookInline ?? generateGtp();

            var gtp = isOutlookInline ? gtpOutlookInline : generateGtp();
            if (isOutlookInline)
                gtpOutlookInline.UpdateOfficeWindow(officeWindow);

            return context.Kernel.Get<IAddInChildInstance>(
                new ConstructorArgument("officeWindow", officeWindow),
                new ConstructorArgument("elveraTaskPane", gtp),
                new ConstructorArgument("document", doc),
                new ConstructorArgument("childInstanceEvents", childInstanceEvents),
                new ConstructorArgument("tracking", childTracking)
                );
        }

        public void DestroyInstance(IAddInChildInstance instance)
        {
            instance.Shutdown();
            // Shutdown runs first, then Ninject's cache deactivates and drops whatever it holds
            // with this instance as scope.
            context.Kernel.Components.Get<ICache>().Clear(instance);
        }
    }
}
