namespace Ellano.Dependency
{
    /// <summary>
    /// Maps an abstraction to the class the container creates for it. A later registration of the
    /// same abstraction and name replaces the earlier one.
    /// </summary>
    public interface IEllanoContainer
    {
        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        void RegisterType<TFrom, TTo>(string name) where TTo : TFrom;
    }
}
