namespace JallaRel.Common
{
    public static class Utils
    {
        /// <summary>Set by the designers: the components run inside a design host.</summary>
        public static bool DesignMode { get; set; }
    }

    /// <summary>Which generated commands read a row back after they write it.</summary>
    public enum RefreshRowMode
    {
        None,
        AfterInsert,
        AfterUpdate,
        Both
    }
}
