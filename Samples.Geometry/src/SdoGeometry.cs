namespace Samples.Geometry
{
	using System.Collections.ObjectModel;

	/// <summary>
	/// A figure as MDSYS.SDO_GEOMETRY holds it: type, SRID, an optional point, and the element
	/// info and ordinates. The empty figure (all parts left out) stands for a NULL geometry.
	/// </summary>
	public class SdoGeometry
	{
		public SdoGeometry()
		{
		}

		public SdoGeometry(decimal sdoGType, decimal sdoSrid, Point3D sdoPoint, decimal[] sdoElemInfo, decimal[] sdoOrdinate)
		{
			SdoGType = sdoGType;
			SdoSrid = sdoSrid;
			SdoPoint = sdoPoint;
			SdoElemInfo = sdoElemInfo;
			SdoOrdinate = sdoOrdinate;
		}

		public decimal SdoGType { get; private set; }
		public decimal SdoSrid { get; private set; }
		public Point3D SdoPoint { get; private set; }
		public decimal[] SdoElemInfo { get; private set; }
		public decimal[] SdoOrdinate { get; private set; }
	}

	/// <summary>A point as MDSYS.SDO_POINT_TYPE holds it.</summary>
	public class Point3D
	{
		public Point3D(decimal x, decimal y, decimal? z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public decimal X { get; private set; }
		public decimal Y { get; private set; }
		public decimal? Z { get; private set; }
	}

	/// <summary>The figures read from a geometry column, one a row.</summary>
	public class GeometryCollection : Collection<SdoGeometry>
	{
	}
}
