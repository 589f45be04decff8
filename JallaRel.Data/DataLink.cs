using System.ComponentModel;

namespace JallaRel.Data
{
    /// <summary>A data link component of the toolbox; the add-in gives it its own toolbox item.</summary>
    public class DataLink : Component
    {
    }
}
