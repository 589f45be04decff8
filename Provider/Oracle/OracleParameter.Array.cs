using System;

namespace JallaRel.Oracle
{
    /// <summary>Array binding: a parameter of ArrayLength elements, its Value their array.</summary>
    public partial class OracleParameter
    {
        int arrayLength;

        /// <summary>The number of elements (0: not an array). A Value array is resized to it.</summary>
        public int ArrayLength
        {
            get { return arrayLength; }
            set
            {
                arrayLength = value;
                Array values = Value as Array;
                if (values != null && values.Length != value)
                {
                    object[] resized = new object[value];
                    Array.Copy(values, resized, Math.Min(values.Length, value));
                    Value = resized;
                }
            }
        }

        /// <summary>An element of the array value; setting one makes the array of ArrayLength elements if there is none.</summary>
        public object this[int index]
        {
            get { return ((Array)Value).GetValue(index); }
            set
            {
                if (!(Value is object[]))
                {
                    object[] values = new object[arrayLength];
                    Array old = Value as Array;
                    if (old != null)
                        Array.Copy(old, values, Math.Min(old.Length, arrayLength));
                    Value = values;
                }
                ((object[])Value)[index] = value;
            }
        }
    }
}
