// $P recognizer: a named point cloud, resampled, scaled and moved to the origin.
using System;
using System.Collections.Generic;

namespace PDollarGestureRecognizer
{
	/// <summary>
	/// Templates and candidates both go through the same normalization, so every gesture ends up
	/// with SAMPLES points that the recognizer can compare index-free.
	/// </summary>
	public class Gesture
	{
		public const int SAMPLES = 32;
		public string Name;
		public Point[] Points;

		public Gesture(Point[] points, string gestureName)
		{
			Name = gestureName;
			// The order matters: resample to 32 points, scale the larger side to 1, then move the
			// centroid to (0, 0).
			Points = TranslateToOrigin(Scale(Resample(points, SAMPLES)));
		}

		/// <summary>
		/// Path length counts only steps within one stroke, and points are placed every
		/// length/(n-1) along it. For example, a straight stroke 31 long with n = 32 gets a point
		/// every 1 unit. Jumps between strokes add no points, and any shortfall is padded with
		/// copies of the last point. An empty input comes back unchanged.
		/// </summary>
		static Point[] Resample(Point[] points, int n)
		{
			if (points.Length == 0) return points;
			float length = 0;
			for (int i = 1; i < points.Length; i++)
				if (points[i].StrokeID == points[i - 1].StrokeID)
					length += Distance(points[i - 1], points[i]);
			float step = length / (n - 1), walked = 0;
			List<Point> result = new List<Point>();
			result.Add(new Point(points[0].X, points[0].Y, points[0].StrokeID));
			Point prev = points[0];
			for (int i = 1; i < points.Length && result.Count < n; i++)
			{
				Point cur = points[i];
				if (cur.StrokeID == prev.StrokeID)
				{
					float d = Distance(prev, cur);
					while (walked + d >= step && result.Count < n - 1)
					{
						float t = d > 0 ? (step - walked) / d : 0;
						prev = new Point(prev.X + t * (cur.X - prev.X), prev.Y + t * (cur.Y - prev.Y), cur.StrokeID);
						result.Add(prev);
						d = Distance(prev, cur);
						walked = 0;
					}
					walked += d;
				}
				prev = cur;
			}
			Point last = points[points.Length - 1];
			while (result.Count < n)
				result.Add(new Point(last.X, last.Y, last.StrokeID));
			return result.ToArray();
		}

		/// <summary>
		/// Both axes are divided by the larger side, so the aspect ratio is kept: a 4 by 2 box maps
		/// to 1 by 0.5.
		/// </summary>
		static Point[] Scale(Point[] points)
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (Point p in points)
			{
				minX = Math.Min(minX, p.X); minY = Math.Min(minY, p.Y);
				maxX = Math.Max(maxX, p.X); maxY = Math.Max(maxY, p.Y);
			}
			float size = Math.Max(maxX - minX, maxY - minY);
			Point[] result = new Point[points.Length];
			for (int i = 0; i < points.Length; i++)
				result[i] = new Point((points[i].X - minX) / size, (points[i].Y - minY) / size, points[i].StrokeID);
			return result;
		}

		/// <summary>
		/// Shifts the points in place on the array Scale produced, so no further copy is made.
		/// </summary>
		static Point[] TranslateToOrigin(Point[] points)
		{
			float cx = 0, cy = 0;
			foreach (Point p in points) { cx += p.X; cy += p.Y; }
			cx /= points.Length; cy /= points.Length;
			foreach (Point p in points) { p.X -= cx; p.Y -= cy; }
			return points;
		}

		public static float Distance(Point a, Point b)
		{
			return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}
	}
}
