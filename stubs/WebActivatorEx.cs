// Stands in for the WebActivatorEx package (not served here): its two assembly attributes, and the
// code that runs their start methods before the application starts and their shutdown methods
// when it ends. System.Web calls ActivationManager.Run through its own PreApplicationStartMethod.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), nameof(WebActivatorEx.ActivationManager.Run))]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }
        public string MethodName { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : Attribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }
        public string MethodName { get; }
    }

    public static class ActivationManager
    {
        /// <summary>Runs every start method of the application's assemblies and arranges the shutdown methods.</summary>
        public static void Run()
        {
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            foreach (var a in assemblies.SelectMany(x => x.GetCustomAttributes<PreApplicationStartMethodAttribute>()))
                Invoke(a.Type, a.MethodName);

            var shutdown = assemblies.SelectMany(x => x.GetCustomAttributes<ApplicationShutdownMethodAttribute>()).ToList();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => shutdown.ForEach(a => Invoke(a.Type, a.MethodName));
        }

        private static void Invoke(Type type, string methodName)
        {
            type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        }
    }
}
