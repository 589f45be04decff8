namespace JallaRel.Common
{
    /// <summary>The provider's adapter base: the framework's adapter, for the provider's commands.</summary>
    public abstract class DbDataAdapter : System.Data.Common.DbDataAdapter
    {
    }

    /// <summary>The provider's command builder base.</summary>
    public abstract class DbCommandBuilder : System.Data.Common.DbCommandBuilder
    {
    }
}
