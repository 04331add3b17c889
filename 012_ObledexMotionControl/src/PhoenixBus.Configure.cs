using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Obledex.MotionControl
{
    public partial class PhoenixBus
    {
        /// <summary>
        /// Asks the driver for the bus block and the type names of its active controllers, creates each
        /// controller as the board class registered for its type name (see <see cref="ControllerSubClassAttribute"/>),
        /// or as a plain Controller when no board class is known, and joins the adapter.
        /// </summary>
        private unsafe void Configure()
        {
            FNAP_PHOENIXBUS_CONFIGURE fnap;
            fnap = default(FNAP_PHOENIXBUS_CONFIGURE);
            FNAP_HEADER.Initialize(out fnap.Header, sizeof(FNAP_HEADER), sizeof(FNAP_PHOENIXBUS_CONFIGURE), FnapName, "FnapBusConfigure");
            Owner.Owner.DeviceIoControl(&fnap.Header);
            m_pPhoenixBusSW = fnap.pPhoenixBus;

            var controllers = new List<Controller>();
            for (var i = 0; i < m_pPhoenixBusSW->nNumofActiveController; i++)
            {
                var typeName = new string(fnap.szControllerTypes + i * FNAP_PHOENIXBUS_CONFIGURE.TYPE_NAME_LENGTH);
                controllers.Add(CreateController(typeName, FnapName + ".Controller" + i, i));
            }
            Controllers = controllers.ToArray();
            Owner.Join(this);
        }

        private Controller CreateController(string typeName, string fnapName, int ctrlNo)
        {
            var type = FindSubClass(typeName);
            if (type == null)
                return new Controller(this, fnapName, ctrlNo);
            try
            {
                return (Controller)Activator.CreateInstance(type, this, fnapName, ctrlNo);
            }
            catch (TargetInvocationException e)
            {
                throw new SecondLevelException(SecondLevelException.ERROR_CODE.CREATE_CONTROLLER_ERROR, e.InnerException);
            }
        }

        /// <summary>
        /// The board class registered for a type name: first among the loaded assemblies, then in the board
        /// assemblies beside the program (the dlls there built on this one, such as the attribute's "Lambda.dll").
        /// </summary>
        internal static Type FindSubClass(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            var found = AppDomain.CurrentDomain.GetAssemblies().Select(a => FindSubClass(a, typeName)).FirstOrDefault(t => t != null);
            if (found != null) return found;
            var self = typeof(PhoenixBus).Assembly.GetName().Name;
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try { assembly = Assembly.LoadFrom(file); }
                catch (Exception) { continue; }
                if (assembly.GetReferencedAssemblies().Any(n => n.Name == self))
                    found = FindSubClass(assembly, typeName);
                if (found != null) return found;
            }
            return null;
        }

        private static Type FindSubClass(Assembly assembly, string typeName)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            catch (Exception) { return null; }
            foreach (var t in types)
            {
                ControllerSubClassAttribute attr;
                // only a type that carries the attribute is set up (under Mono, setting up a type whose fields can't be
                // loaded here, a WPF view, breaks it for good); a type whose base or attributes can't be loaded is not a board class
                try
                {
                    if (!t.GetCustomAttributesData().Any(a => a.AttributeType == typeof(ControllerSubClassAttribute))) continue;
                    attr = typeof(Controller).IsAssignableFrom(t) ? t.GetCustomAttributes(typeof(ControllerSubClassAttribute), false).FirstOrDefault() as ControllerSubClassAttribute : null;
                }
                catch (TypeLoadException) { continue; }
                if (attr != null && attr.TypeName == typeName)
                    return t;
            }
            return null;
        }
    }
}
