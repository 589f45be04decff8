/*
 * Checks reading and writing SDO_GEOMETRY values through GeometryHelpers on a GEOMETRIES table
 * that GeometryJob.CreateTable fills with five shapes. Figures gives each test a closed connection
 * after building the table. UpdateDataBase leaves the connection closed whether it succeeds or
 * fails. GeometryJob.Describe turns a geometry into one line of text for comparison.
 */
using System;
using System.Data;
using JallaRel.Example;
using JallaRel.Oracle;
using Samples.Geometry;
using Xunit;

namespace JallaRel.Tests
{
    public class GeometryTests
    {
        static OracleConnection Figures()
        {
            OracleConnection connection = Database.Open();
            // The connection is closed here so the tests can see whether the helpers leave it
            // closed.
            connection.Close();
            GeometryJob.CreateTable(connection);
            return connection;
        }

        [Fact]
        public void GeometriesAreReadWrittenAndSetToNull()
        {
            OracleConnection connection = Figures();
            GeometryCollection figures = GeometryJob.Read(connection);
            Assert.Equal(5, figures.Count);
            Assert.Equal("SDO_GTYPE=3001 SDO_SRID=8307 SDO_POINT=(1, 2, 3) SDO_ELEM_INFO=() SDO_ORDINATES=()", GeometryJob.Describe(figures[0]));
            Assert.Equal("SDO_GTYPE=2003 SDO_SRID=8307 SDO_POINT=NULL SDO_ELEM_INFO=(1, 1003, 1) SDO_ORDINATES=(0, 0, 2, 0, 2, 2, 0, 2, 0, 0)",
                GeometryJob.Describe(figures[2]));

            // Row 4 gets a line string whose ordinates include a negative fraction, and row 1's
            // shape is set to NULL.
            GeometryHelpers.UpdateDataBase(new SdoGeometry(2002, 8307, null, new decimal[] { 1, 2, 1 }, new decimal[] { 0, -1.5m, 3, 4 }),
                connection, GeometryJob.Table, GeometryJob.Field, 4);
            GeometryHelpers.UpdateDataBase(null, connection, GeometryJob.Table, GeometryJob.Field, 1);
            Assert.Equal(ConnectionState.Closed, connection.State);
            figures = GeometryJob.Read(connection);
            Assert.Equal("SDO_GTYPE=2002 SDO_SRID=8307 SDO_POINT=NULL SDO_ELEM_INFO=(1, 2, 1) SDO_ORDINATES=(0, -1.5, 3, 4)", GeometryJob.Describe(figures[3]));
            connection.Open();
            // Row 1 is now the only row whose shape is NULL.
            Assert.Equal(1m, new OracleCommand("SELECT ID FROM GEOMETRIES WHERE SHAPE IS NULL", connection).ExecuteScalar());
            connection.Close();
        }

        [Fact]
        public void NullSridReadsAsZeroMissingZAsNullAndNullGeometryAsEmpty()
        {
            OracleConnection connection = Figures();
            GeometryCollection figures = GeometryJob.Read(connection);
            // Figure 2's point has no Z, which reads as null.
            Assert.Null(figures[1].SdoPoint.Z);
            // Figure 5 has a NULL SRID, which reads as 0.
            Assert.Equal(0m, figures[4].SdoSrid);
            // Row 4 holds a NULL geometry, which is read as an SdoGeometry with type and SRID 0
            // and every part null.
            SdoGeometry empty = figures[3];
            Assert.Equal(new object[] { 0m, 0m, null, null, null }, new object[] { empty.SdoGType, empty.SdoSrid, empty.SdoPoint, empty.SdoElemInfo, empty.SdoOrdinate });

            // Written back, the SRID 0 becomes NULL again and the missing Z stays NULL.
            GeometryHelpers.UpdateDataBase(figures[1], connection, GeometryJob.Table, GeometryJob.Field, 2);
            GeometryHelpers.UpdateDataBase(figures[4], connection, GeometryJob.Table, GeometryJob.Field, 5);
            connection.Open();
            // Ordered by id, the first row read is 2 and the second is 5.
            using (OracleDataReader reader = new OracleCommand("SELECT SHAPE FROM GEOMETRIES WHERE ID IN (2, 5) ORDER BY ID", connection).ExecuteReader())
            {
                reader.Read();
                Assert.Equal(DBNull.Value, ((OracleObject)reader.GetOracleObject(0)["SDO_POINT"]).GetOracleValue("Z"));
                reader.Read();
                Assert.Equal(DBNull.Value, reader.GetOracleObject(0).GetOracleValue("SDO_SRID"));
            }
            connection.Close();
        }

        [Fact]
        public void AFieldNotInTheResultFailsAndClosesTheCommandsReader()
        {
            OracleConnection connection = Figures();
            connection.Open();
            // The SELECT has no SHAPE column, so reading that field by name throws.
            Assert.Throws<IndexOutOfRangeException>(() => GeometryHelpers.ReadGeometryCollection(new OracleCommand("SELECT ID FROM GEOMETRIES", connection), GeometryJob.Field));
            // An open reader would keep the table locked.
            Program.Execute(connection, "DROP TABLE GEOMETRIES");
            connection.Close();
        }

        [Fact]
        public void UnknownTypeFailsAndClosesTheConnection()
        {
            OracleConnection connection = Figures();
            connection.Open();
            // Dropping SDO_ELEM_INFO_ARRAY, the type that SDO_GEOMETRY's element info uses, makes
            // the write fail with the code asserted below.
            Program.Execute(connection, "DROP TYPE MDSYS.SDO_ELEM_INFO_ARRAY FORCE");
            Assert.Equal(22303, Assert.Throws<OracleException>(
                () => GeometryHelpers.UpdateDataBase(new SdoGeometry(), connection, GeometryJob.Table, GeometryJob.Field, 1)).Code);
            // The test opened the connection above, yet after the failed write it is closed.
            Assert.Equal(ConnectionState.Closed, connection.State);
        }
    }
}
