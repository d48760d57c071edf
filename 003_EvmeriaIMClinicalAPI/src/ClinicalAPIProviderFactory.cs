/*
 * Builds the single supplier-specific clinical API provider through MEF and hands it out from a
 * static method. The host constructs this module controller with its CompositionContainer, which
 * is kept in a static field, and only after that can Provider work. The first Provider call
 * creates a logging service, adds it to the container as an ILoggingService export named logger,
 * then fetches the one IClinicalAPIProvider export and caches it.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using Evmeria.Business.Framework.Wpf.Services;

namespace Evmeria.IM.ClinicalAPI
{
    [Export(typeof(IModuleController))]
    public class ClinicalAPIProviderFactory : IModuleController
    {
        /// <summary>
        /// Static, so the static Provider method can use it; each construction of the class
        /// replaces it.
        /// </summary>
        private static CompositionContainer m_Container;
        private static IClinicalAPIProvider m_Provider;
        private static ILoggingService m_Logger;

        /// <summary>
        /// CTOR requires dependency on CompositionContainer to get a reference to loaded plugin type.
        /// </summary>
        /// <param name="container">Container to use to creat instance of the API</param>
        [ImportingConstructor]
        public ClinicalAPIProviderFactory(CompositionContainer container)
        {
            m_Container = container;
        }

        /// <summary>
        /// Factory Method to return a Clinical API provider based on the config
        /// </summary>
        /// <param name="appConfig">configuration of the clinical system</param>
        /// <returns>the specific Supplier's provider Implementation</returns>
        public static IClinicalAPIProvider Provider(EvmeriaIMConfiguration appConfig) 
        {
            try
            {
                // Only the first successful call composes. Later calls return the cached provider
                // and ignore their appConfig, so a different configuration cannot switch
                // suppliers.
                if (m_Provider == null)
                {
                    // The logger is registered before the provider is requested so that a provider
                    // part importing the logger contract can be satisfied; a container that already
                    // holds it from a failed call keeps that one.
                    if (!m_Container.GetExports<ILoggingService>("logger").Any())
                    {
                        m_Logger = new Evmeria.IM.LoggingService.LoggingService(appConfig);

                        //Make Parts Available for Compostion/Use
                        AttributedModelServices.ComposeExportedValue <ILoggingService>(m_Container, "logger", m_Logger);
                    }

                    //Make the Clinical API Provider available for Composition/Use from base class reference
                    m_Provider = m_Container.GetExportedValue<IClinicalAPIProvider>();
                }
            }
            catch (CompositionException cEx)
            {
                int i = 0;
                string errors = "ERRORS" + Environment.NewLine;
                foreach (var error in cEx.Errors)
                {
                    // Numbering starts at 0 and the counter is format index 3, so two errors
                    // become "0. description - exception" and "1. description - exception", each
                    // ending in a newline.
                    errors += string.Format("{3}. {0} - {1}{2}", error.Description, error.Exception, Environment.NewLine, i++);
                }
                throw new Exception(string.Format("ClinicalAPIProvider failed with a Composition Exception.{0}",errors), cEx);
            }
            catch (Exception ex)
            {
                // Also catches failures that are not CompositionException, such as
                // GetExportedValue finding zero or several IClinicalAPIProvider exports, or a
                // container that was never set.
                throw new Exception("ClinicalAPIProvider failed to load or no clinical API DLL's where found.  Please check configuration...", ex);
            }

            return m_Provider;
        }

        /// <summary>
        /// These IModuleController lifecycle hooks do nothing; the provider is built only when
        /// Provider is first called.
        /// </summary>
        public void Initialize()
        {
        }

        public void Run()
        {
        }

        public void Shutdown()
        {
        }
    }
}
