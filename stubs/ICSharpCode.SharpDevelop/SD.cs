// Stand-in for ICSharpCode.SharpDevelop (SharpDevelop workbench host, not served): SD, the static entry to the host's services.
using System;
using System.Collections.Generic;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Workbench;

namespace ICSharpCode.SharpDevelop
{
    public interface IResourceService
    {
        string Language { get; set; }
        event EventHandler LanguageChanged;
        string GetString(string name);
    }

    public interface IAnalyticsMonitor
    {
        void TrackFeature(Type featureClass, string featureName = null);
        void TrackFeature(string featureName, string activationMethod = null);
    }

    /// <summary>
    /// The services of the host. A service not added by code is created from the codon at
    /// /SharpDevelop/Services whose id is the service type's full name
    /// (&lt;Service id="Namespace.IService" class="Namespace.ServiceImpl"/&gt;).
    /// </summary>
    public class SDServiceContainer : IServiceProvider
    {
        public const string ServicesPath = "/SharpDevelop/Services";
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type serviceType, object serviceInstance)
        {
            lock (services) services[serviceType] = serviceInstance;
        }

        public void RemoveService(Type serviceType)
        {
            lock (services) services.Remove(serviceType);
        }

        public object GetService(Type serviceType)
        {
            lock (services)
            {
                object service;
                if (services.TryGetValue(serviceType, out service))
                    return service;
            }
            var node = AddInTree.GetTreeNode(ServicesPath, false);
            if (node != null)
            {
                foreach (var codon in node.Codons)
                {
                    if (codon.Id == serviceType.FullName)
                    {
                        var service = codon.AddIn.CreateObject(codon["class"]);
                        lock (services)
                        {
                            object existing;
                            if (services.TryGetValue(serviceType, out existing))
                                return existing;
                            services[serviceType] = service;
                        }
                        return service;
                    }
                }
            }
            if (serviceType.IsInstanceOfType(this))
                return this;
            return null;
        }

        public T GetService<T>() where T : class
        {
            return (T)GetService(typeof(T));
        }

        public T GetRequiredService<T>() where T : class
        {
            var service = GetService<T>();
            if (service == null)
                throw new InvalidOperationException("Service " + typeof(T).FullName + " not found.");
            return service;
        }
    }

    public static class SD
    {
        static readonly SDServiceContainer services = new SDServiceContainer();
        static readonly Workbench.Workbench workbench = new Workbench.Workbench();
        static readonly ResourceServiceImpl resourceService = new ResourceServiceImpl();
        static readonly FileService fileService = new FileService();
        static readonly AnalyticsMonitorImpl analyticsMonitor = new AnalyticsMonitorImpl();

        static SD()
        {
            WorkbenchDoozers.Register();
            // The workbench's own services, handed out by GetService too.
            services.AddService(typeof(IFileService), fileService);
        }

        public static SDServiceContainer Services { get { return services; } }
        /// <summary>
        /// These services are fixed instances here, so AddService for their types changes nothing
        /// they return. SharpDevelop's SD looks each one up in Services on every call.
        /// </summary>
        public static IWorkbench Workbench { get { return workbench; } }
        public static IResourceService ResourceService { get { return resourceService; } }
        public static IPropertyService PropertyService { get { return Core.PropertyService.Instance; } }
        public static ILoggingService Log { get { return LoggingService.Instance; } }
        public static IFileService FileService { get { return fileService; } }
        public static IAnalyticsMonitor AnalyticsMonitor { get { return analyticsMonitor; } }

        public static T GetService<T>() where T : class
        {
            return services.GetService<T>();
        }

        public static T GetRequiredService<T>() where T : class
        {
            return services.GetRequiredService<T>();
        }

        sealed class ResourceServiceImpl : IResourceService
        {
            public ResourceServiceImpl()
            {
                Core.ResourceService.LanguageChanged += (s, e) => LanguageChanged?.Invoke(this, e);
            }

            public string Language
            {
                get { return Core.ResourceService.Language; }
                set { Core.ResourceService.Language = value; }
            }

            public event EventHandler LanguageChanged;

            public string GetString(string name)
            {
                return Core.ResourceService.GetString(name);
            }
        }

        /// <summary>Writes the features used into the log.</summary>
        sealed class AnalyticsMonitorImpl : IAnalyticsMonitor
        {
            public void TrackFeature(Type featureClass, string featureName = null)
            {
                TrackFeature(featureClass.FullName + (featureName == null ? "" : "/" + featureName));
            }

            public void TrackFeature(string featureName, string activationMethod = null)
            {
                LoggingService.Debug("Feature used: " + featureName + (activationMethod == null ? "" : " (" + activationMethod + ")"));
            }
        }
    }
}
