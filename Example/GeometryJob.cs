using System.IO;
using JallaRel.Oracle;
using Samples.Geometry;

namespace JallaRel.Example
{
    /// <summary>Plays the application that reads and writes MDSYS.SDO_GEOMETRY through the geometry sample.</summary>
    public static class GeometryJob
    {
        public const string Table = "GEOMETRIES";
        public const string Field = "SHAPE";

        /// <summary>
        /// A table of figures: 1 a point with Z, 2 a point stored without Z, 3 a polygon,
        /// 4 a NULL geometry, 5 a point with a NULL SRID. Leaves the connection closed.
        /// </summary>
        public static void CreateTable(OracleConnection connection)
        {
            connection.Open();
            Program.Execute(connection,
                "CREATE TABLE GEOMETRIES (ID NUMBER PRIMARY KEY, SHAPE MDSYS.SDO_GEOMETRY)",
                "INSERT INTO GEOMETRIES (ID) VALUES (1)", "INSERT INTO GEOMETRIES (ID) VALUES (2)", "INSERT INTO GEOMETRIES (ID) VALUES (3)",
                "INSERT INTO GEOMETRIES (ID) VALUES (4)", "INSERT INTO GEOMETRIES (ID) VALUES (5)");
            // Only X and Y are set; Z is never assigned, so row 2 holds a point without Z.
            OracleObject point = new OracleObject("MDSYS.SDO_POINT_TYPE", connection);
            point["X"] = 4;
            point["Y"] = 5;
            OracleObject shape = new OracleObject("MDSYS.SDO_GEOMETRY", connection);
            shape["SDO_GTYPE"] = 2001;
            shape["SDO_SRID"] = 8307;
            shape["SDO_POINT"] = point;
            OracleCommand command = new OracleCommand("UPDATE GEOMETRIES SET SHAPE = :SHAPE WHERE ID = 2", connection);
            command.Parameters.Add("SHAPE", OracleDbType.Object).Value = shape;
            command.ExecuteNonQuery();
            // This is closed before the helper writes below, which take the connection as it
            // stands.
            connection.Close();

            GeometryHelpers.UpdateDataBase(new SdoGeometry(3001, 8307, new Point3D(1, 2, 3), null, null), connection, Table, Field, 1);
            // Elem info 1, 1003, 1 describes one element that starts at ordinate 1, and the
            // ordinates are five x,y pairs tracing a 2 by 2 square that ends back at (0, 0).
            GeometryHelpers.UpdateDataBase(new SdoGeometry(2003, 8307, null, new decimal[] { 1, 1003, 1 },
                new decimal[] { 0, 0, 2, 0, 2, 2, 0, 2, 0, 0 }), connection, Table, Field, 3);
            GeometryHelpers.UpdateDataBase(new SdoGeometry(2001, 0, new Point3D(7, 8, 9), null, null), connection, Table, Field, 5);
        }

        public static GeometryCollection Read(OracleConnection connection)
        {
            connection.Open();
            // The finally block closes the connection even when the read throws, so the next step
            // starts from a closed connection.
            try
            {
                return GeometryHelpers.ReadGeometryCollection(new OracleCommand("SELECT ID, SHAPE FROM GEOMETRIES ORDER BY ID", connection), Field);
            }
            finally
            {
                connection.Close();
            }
        }

        public static string Describe(SdoGeometry figure)
        {
            Point3D point = figure.SdoPoint;
            // A missing point prints as NULL and missing arrays print as (), so row 5's point
            // prints as (7, 8, 9) with empty arrays.
            return string.Format("SDO_GTYPE={0} SDO_SRID={1} SDO_POINT={2} SDO_ELEM_INFO=({3}) SDO_ORDINATES=({4})",
                figure.SdoGType, figure.SdoSrid, point == null ? "NULL" : "(" + point.X + ", " + point.Y + ", " + point.Z + ")",
                string.Join(", ", figure.SdoElemInfo ?? new decimal[0]), string.Join(", ", figure.SdoOrdinate ?? new decimal[0]));
        }

        static void Print(TextWriter output, GeometryCollection figures)
        {
            for (int i = 0; i < figures.Count; i++)
                output.WriteLine("  " + (i + 1) + ": " + Describe(figures[i]));
        }

        [Job("geometry")]
        public static void Run(TextWriter output)
        {
            OracleConnection connection = new OracleConnection(Program.CreateDatabase());
            CreateTable(connection);
            output.WriteLine("Figures (point with Z, point without Z, polygon, NULL geometry, NULL SRID):");
            Print(output, Read(connection));

            output.WriteLine("Write a line to ID 4 and a null figure to ID 1:");
            // Elem info 1, 2, 1 describes a single line through the pairs (0, 0) and (3, 4).
            GeometryHelpers.UpdateDataBase(new SdoGeometry(2002, 8307, null, new decimal[] { 1, 2, 1 }, new decimal[] { 0, 0, 3, 4 }),
                connection, Table, Field, 4);
            GeometryHelpers.UpdateDataBase(null, connection, Table, Field, 1);
            Print(output, Read(connection));

            output.WriteLine("Write to a database without MDSYS.SDO_ORDINATE_ARRAY:");
            connection.Open();
            // FORCE drops the type even though SDO_GEOMETRY depends on it, so later geometry
            // writes fail.
            Program.Execute(connection, "DROP TYPE MDSYS.SDO_ORDINATE_ARRAY FORCE");
            connection.Close();
            try
            {
                GeometryHelpers.UpdateDataBase(new SdoGeometry(), connection, Table, Field, 2);
            }
            catch (OracleException e)
            {
                // The state shows whether the failed update left the connection open.
                output.WriteLine("  " + e.Message + "; the connection is " + connection.State);
            }
        }
    }
}
