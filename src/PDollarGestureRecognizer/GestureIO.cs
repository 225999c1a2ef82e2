// $P recognizer: writes a gesture as the XML that DataGestures.ReadGestureDataString reads.
using System.Globalization;
using System.IO;
using System.Text;

namespace PDollarGestureRecognizer
{
	public class GestureIO
	{
		/// <summary>
		/// Writes one Stroke element per run of equal StrokeID, with coordinates in the invariant
		/// culture and T and Pressure fixed at 0. The name is inserted as given. The target
		/// directory is created and the file overwritten; empty points give a Gesture element with
		/// no strokes.
		/// </summary>
		public static void WriteGesture(Point[] points, string gestureName, string fileName)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			sb.AppendLine("<Gesture Name=\"" + gestureName + "\">");
			for (int i = 0; i < points.Length; i++)
			{
				if (i == 0 || points[i].StrokeID != points[i - 1].StrokeID)
				{
					if (i > 0) sb.AppendLine("\t</Stroke>");
					sb.AppendLine("\t<Stroke>");
				}
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "\t\t<Point X=\"{0}\" Y=\"{1}\" T=\"0\" Pressure=\"0\" />", points[i].X, points[i].Y));
			}
			if (points.Length > 0) sb.AppendLine("\t</Stroke>");
			sb.AppendLine("</Gesture>");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
			File.WriteAllText(fileName, sb.ToString());
		}
	}
}
