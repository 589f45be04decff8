// Stand-in for Visual Studio's DataSet toolbox item (Microsoft.VSDesigner), which can't be had here.
// DataSet's ToolboxItem attribute names this type; the item is made for a given DataSet type.
using System;
using System.Drawing.Design;

namespace Microsoft.VSDesigner.Data.VS
{
    [Serializable]
    public class DataSetToolboxItem : ToolboxItem
    {
        public DataSetToolboxItem(Type dataSetType)
            : base(dataSetType)
        {
        }
    }
}
