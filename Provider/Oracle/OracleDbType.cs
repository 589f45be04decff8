namespace JallaRel.Oracle
{
    /// <summary>Oracle's data types, as parameters and columns carry them.</summary>
    public enum OracleDbType
    {
        Array,
        BFile,
        Blob,
        Boolean,
        Char,
        Clob,
        Cursor,
        Date,
        Double,
        Float,
        Integer,
        IntervalDS,
        IntervalYM,
        Long,
        LongRaw,
        NChar,
        NClob,
        Number,
        NVarChar,
        Object,
        Raw,
        Ref,
        RowId,
        Table,
        TimeStamp,
        TimeStampLTZ,
        TimeStampTZ,
        VarChar,
        Xml,
        AnyData,
        Decimal
    }
}
