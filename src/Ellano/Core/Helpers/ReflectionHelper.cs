/*
 * Finds classes across every loaded assembly and builds instances of them. GetTypes walks the app
 * domain lazily and the Find methods filter that stream, so classes from assemblies loaded later
 * appear on the next call. Create and ResolveAll build instances through Activator, ResolveAll
 * from the concrete classes FindClassesOfType returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ellano.Core.Helpers
{
    public class ReflectionHelper : IReflectionHelper
    {
        public IEnumerable<Type> FindClassesOfType(Type assignTypeFrom, bool onlyConcreteClasses = true)
        {
            // Open generic classes are left out since they cannot be instantiated.
            return GetTypes().Where(t => t.IsClass && !t.IsGenericTypeDefinition && assignTypeFrom.IsAssignableFrom(t)
                                         && (!onlyConcreteClasses || !t.IsAbstract)).ToList();
        }

        public IEnumerable<Type> FindClassesOfType<T>(bool onlyConcreteClasses = true, bool ignoreInactivePlugins = false, bool assignableTypeOnly = false)
        {
            return FindClassesOfType(typeof(T), onlyConcreteClasses);
        }

        public T Create<T>(string typeName)
        {
            // Case-insensitive lookup that returns null instead of throwing, so the fallback below
            // can try.
            Type type = Type.GetType(typeName, false, true);
            if (type == null)
            {
                // A stored assembly-qualified name may name the assembly the class was built in
                // before; the full name before the first comma finds it in this program.
                string fullName = typeName.Split(',')[0].Trim();
                type = GetTypes().FirstOrDefault(t => string.Equals(t.FullName, fullName, StringComparison.OrdinalIgnoreCase));
            }
            if (type == null)
                throw new TypeLoadException($"Type {typeName} was not found.");
            // Passing true lets a non-public parameterless constructor be used; a class without
            // one throws MissingMethodException.
            return (T)Activator.CreateInstance(type, true);
        }

        public IEnumerable<T> ResolveAll<T>()
        {
            return FindClassesOfType(typeof(T)).Select(t => (T)Activator.CreateInstance(t, true)).ToList();
        }

        private static IEnumerable<Type> GetTypes()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // A partly loadable assembly still yields the types that did load; the null
                    // entries stand for the failed ones.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                    yield return type;
            }
        }
    }
}
