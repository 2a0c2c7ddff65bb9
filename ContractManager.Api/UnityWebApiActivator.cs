using System.Web.Http;

using WebActivatorEx;
using ContractManager.Api;
using Unity.WebApi;

[assembly: PreApplicationStartMethod(typeof(UnityWebApiActivator), nameof(UnityWebApiActivator.Start))]
[assembly: ApplicationShutdownMethod(typeof(UnityWebApiActivator), nameof(UnityWebApiActivator.Shutdown))]

namespace ContractManager.Api
{
    /// <summary>Provides the bootstrapping for integrating Unity with WebApi when it is hosted in ASP.NET</summary>
    public static class UnityWebApiActivator
    {
        /// <summary>Integrates Unity when the application starts.</summary>
        public static void Start() 
        {
            // Triggers the lazy container build, so all registrations are in place before Web API
            // asks for its first controller.
            var resolver = new UnityDependencyResolver(UnityConfig.GetConfiguredContainer());
            GlobalConfiguration.Configuration.DependencyResolver = resolver;
        }

        /// <summary>Disposes the Unity container when the application is shut down.</summary>
        public static void Shutdown()
        {
            // Disposing the shared container also disposes any instances it tracks; resolving
            // after this point is not expected.
            UnityConfig.GetConfiguredContainer().Dispose();
        }
    }
}
