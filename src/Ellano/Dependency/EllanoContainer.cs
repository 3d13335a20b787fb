using System.Collections.Concurrent;

namespace Ellano.Dependency
{
    /// <summary>
    /// The container behind DependencyConfig (DIType.Unity): registrations may come at any time,
    /// each resolve creates a new instance, and an unregistered class resolves to itself.
    /// </summary>
    internal class EllanoContainer : IEllanoContainer
    {
        private readonly ConcurrentDictionary<(Type, string), Type> _types = new ConcurrentDictionary<(Type, string), Type>();

        public void RegisterType<TFrom, TTo>() where TTo : TFrom => RegisterType<TFrom, TTo>(string.Empty);

        public void RegisterType<TFrom, TTo>(string name) where TTo : TFrom
        {
            _types[(typeof(TFrom), name ?? string.Empty)] = typeof(TTo);
        }

        public T Resolve<T>() => Resolve<T>(string.Empty);

        public T Resolve<T>(string name)
        {
            if (!_types.TryGetValue((typeof(T), name ?? string.Empty), out Type type))
            {
                if (typeof(T).IsInterface || typeof(T).IsAbstract || !string.IsNullOrEmpty(name))
                    throw new InvalidOperationException($"No type is registered for {typeof(T).FullName}{(string.IsNullOrEmpty(name) ? "" : " named " + name)}.");
                type = typeof(T);
            }
            return (T)Activator.CreateInstance(type, true);
        }
    }
}
