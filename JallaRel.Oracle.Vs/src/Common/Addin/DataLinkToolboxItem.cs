/*
 * Toolbox entry for the DataLink component; the serialization constructor rebuilds it for
 * DataLink, then restores saved toolbox state through Deserialize.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace JallaRel.Common.Addin
{
    [ Serializable() ]
	internal class DataLinkToolboxItem : ToolboxItem 
	{
        public DataLinkToolboxItem()
			: base(typeof(JallaRel.Data.DataLink))
		{
		}

	    public DataLinkToolboxItem ( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(typeof(JallaRel.Data.DataLink))
	    {
	        Deserialize(info, context);
	    }
	}
}
