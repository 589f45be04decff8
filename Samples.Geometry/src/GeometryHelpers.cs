/*
 * Converts Oracle Spatial SDO_GEOMETRY values to and from SdoGeometry objects. For reading, a
 * command or reader is walked row by row, and each row's named column is turned into an
 * SdoGeometry by ReadGeometryObject and gathered into a GeometryCollection. For writing,
 * UpdateDataBase builds the Oracle geometry, point and array objects on the given connection,
 * fills them from a figure, and runs one UPDATE keyed by ID. A NULL SRID reads as 0 and an SRID of
 * 0 writes as NULL, so these values survive a round trip.
 */
namespace Samples.Geometry
{
	using System;
	public sealed class GeometryHelpers
	{
		/// <summary>
		/// Private, so the class is only used through its static methods.
		/// </summary>
		private GeometryHelpers()
		{
		}

		public static GeometryCollection ReadGeometryCollection(JallaRel.Oracle.OracleCommand command, string fieldName)
		{
			// The reader this opens is closed by the overload below once all rows are read.
			return ReadGeometryCollection(command.ExecuteReader(), fieldName);
		}

		public static GeometryCollection ReadGeometryCollection(JallaRel.Oracle.OracleDataReader reader, string fieldName)
		{
			var data = new GeometryCollection();
			try
			{      
				// The column position is looked up once, before the loop, rather than for each
				// row.
				int field = reader.GetOrdinal(fieldName);
				while (reader.Read())
				{
					data.Add(ReadGeometryObject(reader.GetOracleObject(field)));
				}
			}
			finally
			{
				// Runs even if a row fails to convert, so the reader is closed on every path.
				reader.Close();
			}
			
			return data;
		}

		/// <summary>
		/// Reads from an instance of MDSYS.SDO_GEOMETRY.
		/// </summary>
		public static SdoGeometry ReadGeometryObject(JallaRel.Oracle.OracleObject obj)
		{
			// A NULL geometry column becomes an SdoGeometry built with its parameterless
			// constructor.
			if (obj.IsNull) return new SdoGeometry();

			Point3D sdoPoint;
			// Both a database NULL and an object that reports IsNull count as no point.
			if ((obj["SDO_POINT"] != DBNull.Value) && !((JallaRel.Oracle.OracleObject)obj["SDO_POINT"]).IsNull)
			{
				JallaRel.Oracle.OracleObject sdoPointObj = (JallaRel.Oracle.OracleObject)obj["SDO_POINT"];
				// A point stored without Z reads back with a null Z, and UpdateDataBase writes it
				// back as NULL.
				if (sdoPointObj.GetOracleValue("Z") == DBNull.Value)
					sdoPoint = new Point3D((decimal)sdoPointObj["X"], (decimal)sdoPointObj["Y"], null);
				else
					sdoPoint = new Point3D(
						(decimal)sdoPointObj["X"], (decimal)sdoPointObj["Y"], (decimal)sdoPointObj["Z"]);
			}
			else
				sdoPoint = null;

			decimal[] sdoElemInfo;
			// A missing element info array becomes an empty array, never null.
			if (obj["SDO_ELEM_INFO"] != DBNull.Value)
			{
				JallaRel.Oracle.OracleArray elemInfoCol = (JallaRel.Oracle.OracleArray)obj["SDO_ELEM_INFO"];

				sdoElemInfo = new Decimal[elemInfoCol.Count];
				for (int i=0;i<elemInfoCol.Count;i++) sdoElemInfo[i] = (decimal)elemInfoCol[i];
			}
			else
				sdoElemInfo = new Decimal[0];

			decimal[] sdoOrdinates;
			if (obj["SDO_ORDINATES"] != DBNull.Value)
			{
				JallaRel.Oracle.OracleArray ordinateCol = (JallaRel.Oracle.OracleArray)obj["SDO_ORDINATES"];

				sdoOrdinates = new Decimal[ordinateCol.Count];
				for (int i=0;i<ordinateCol.Count;i++) sdoOrdinates[i] = (decimal)ordinateCol[i];
			}
			else
				sdoOrdinates = new Decimal[0];

			// A NULL SRID is read as 0, which UpdateDataBase turns back into NULL.
			if (obj.GetOracleValue("SDO_SRID") == DBNull.Value)
				return new SdoGeometry((decimal)obj["SDO_GTYPE"], 0, sdoPoint, sdoElemInfo, sdoOrdinates);
			else
				return new SdoGeometry((decimal)obj["SDO_GTYPE"], (decimal)obj["SDO_SRID"], sdoPoint, sdoElemInfo, sdoOrdinates);
		}

		public static void UpdateDataBase(SdoGeometry figure, JallaRel.Oracle.OracleConnection oraConnection, string TableName, string FieldName, decimal ID)
		{
			JallaRel.Oracle.OracleObject geom;
			JallaRel.Oracle.OracleObject point;
			JallaRel.Oracle.OracleArray elemInfoCol;
			JallaRel.Oracle.OracleArray ordinateCol;
			
			try
			{
 				// The connection is opened here and closed at the end, so it is held only for this
 				// update.
 				oraConnection.Open();
				geom = new JallaRel.Oracle.OracleObject("MDSYS.SDO_GEOMETRY",oraConnection);
				point = new JallaRel.Oracle.OracleObject("MDSYS.SDO_POINT_TYPE",oraConnection);
				elemInfoCol = new JallaRel.Oracle.OracleArray("MDSYS.SDO_ELEM_INFO_ARRAY",oraConnection);
				ordinateCol = new JallaRel.Oracle.OracleArray("MDSYS.SDO_ORDINATE_ARRAY",oraConnection);
			}
			catch(JallaRel.Oracle.OracleException ex)
			{
				oraConnection.Close();
				throw ex;
			}

			// A null figure binds a null parameter, so the column is set to NULL.
			if (figure == null)
				geom = null;
			else
			{
				geom["SDO_GTYPE"] = figure.SdoGType;

				if (figure.SdoSrid != 0)
					geom["SDO_SRID"] = figure.SdoSrid;
				else
					geom["SDO_SRID"] = null;

				if (figure.SdoPoint != null)
				{
					point["X"] = figure.SdoPoint.X;
					point["Y"] = figure.SdoPoint.Y;
					point["Z"] = figure.SdoPoint.Z;
					geom["SDO_POINT"] = point;
				}
				else
					geom["SDO_POINT"] = null;

				if (figure.SdoElemInfo != null)
				{
					foreach(Decimal value in figure.SdoElemInfo)
					{
						elemInfoCol.Add(value);
					}
					geom["SDO_ELEM_INFO"] = elemInfoCol;
				}
				else
					geom["SDO_ELEM_INFO"] = null;

				if (figure.SdoOrdinate != null)
				{
					foreach(Decimal value in figure.SdoOrdinate)
					{
						ordinateCol.Add(value);
					}
					geom["SDO_ORDINATES"] = ordinateCol;
				}
				else
					geom["SDO_ORDINATES"] = null;                   				
			}
			JallaRel.Oracle.OracleCommand cmd = new JallaRel.Oracle.OracleCommand();
			cmd.Connection = oraConnection;
			// Only the geometry and the ID are bound as parameters; the table and field names go
			// into the text as given, and the table needs an ID column.
			cmd.CommandText = String.Format("UPDATE {0} SET {1} = :OBJ WHERE ID = :IDENT",TableName,FieldName);
			cmd.Parameters.Add("OBJ",JallaRel.Oracle.OracleDbType.Object).Value = geom;
			cmd.Parameters.Add("IDENT",JallaRel.Oracle.OracleDbType.Decimal).Value = ID;

			try
			{
				cmd.ExecuteNonQuery();
			}
			finally
			{
				// Closes the connection whether or not the update succeeds.
				oraConnection.Close();
			}
		}
	}
}
