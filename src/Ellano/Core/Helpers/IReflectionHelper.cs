using System.Collections.Generic;

namespace Ellano.Core.Helpers
{
    public interface IReflectionHelper
    {
        /// <summary>
        /// Classes of the loaded assemblies that can be assigned to assignTypeFrom; abstract classes
        /// only when onlyConcreteClasses is false. Interfaces are never returned.
        /// </summary>
        IEnumerable<Type> FindClassesOfType(Type assignTypeFrom, bool onlyConcreteClasses = true);

        IEnumerable<Type> FindClassesOfType<T>(bool onlyConcreteClasses = true, bool ignoreInactivePlugins = false, bool assignableTypeOnly = false);

        /// <summary>
        /// Creates the class named by an assembly-qualified or full type name.
        /// </summary>
        T Create<T>(string typeName);

        /// <summary>
        /// Creates one instance of every concrete class assignable to T.
        /// </summary>
        IEnumerable<T> ResolveAll<T>();
    }
}
