namespace Ellano.Data
{
    /// <summary>
    /// Shared parameter binding for provider commands.
    /// </summary>
    public abstract class BaseDbCommand
    {
        /// <summary>
        /// Binds one value: null becomes DBNull and an enum its number.
        /// </summary>
        protected void AddParameter(System.Data.IDbCommand cmd, string name, object value)
        {
            var parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value == null ? DBNull.Value : value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value;
            cmd.Parameters.Add(parameter);
        }
    }
}
