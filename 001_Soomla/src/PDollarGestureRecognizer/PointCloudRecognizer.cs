// $P point-cloud recognizer (greedy cloud matching) and the stroke checks DataGestures uses.
using System;

namespace PDollarGestureRecognizer
{
	public class PointCloudRecognizer
	{
		public const float MIN_SCORE = 0.8f;
		public static int category;
		public static int intersects;
		public static string debug = "";
		static string skipClass;

		public static Result Classify(Gesture candidate, Gesture[] templates)
		{
			Result result = new Result();
			result.GestureClass = "?";
			float best = float.MaxValue;
			foreach (Gesture template in templates)
			{
				if (template.Name == skipClass) continue;
				float d = GreedyCloudMatch(candidate.Points, template.Points);
				if (d < best)
				{
					best = d;
					result.GestureClass = template.Name;
				}
			}
			skipClass = null;
			result.Score = Math.Max(0f, 1f - best / Gesture.SAMPLES);
			debug = result.GestureClass + " " + result.Score.ToString("0.000");
			if (result.Score < MIN_SCORE) result.GestureClass = "?";
			return result;
		}

		static float GreedyCloudMatch(Point[] a, Point[] b)
		{
			int step = (int)Math.Sqrt(a.Length);
			float min = float.MaxValue;
			for (int i = 0; i < a.Length; i += step)
				min = Math.Min(min, Math.Min(CloudDistance(a, b, i), CloudDistance(b, a, i)));
			return min;
		}

		static float CloudDistance(Point[] a, Point[] b, int start)
		{
			int n = a.Length;
			bool[] matched = new bool[n];
			float sum = 0;
			for (int k = 0; k < n; k++)
			{
				Point p = a[(start + k) % n];
				int index = 0;
				float min = float.MaxValue;
				for (int j = 0; j < n; j++)
				{
					if (matched[j]) continue;
					float d = Gesture.Distance(p, b[j]);
					if (d < min) { min = d; index = j; }
				}
				matched[index] = true;
				sum += (1f - (float)k / n) * min;
			}
			return sum;
		}

		public static void secondCheck(string gestureClass)
		{
			skipClass = gestureClass;
		}

		public static bool detectStraightLine(Point[] points)
		{
			if (points.Length < 2) return false;
			Point a = points[0], b = points[points.Length - 1];
			float length = Gesture.Distance(a, b);
			if (length == 0) return false;
			foreach (Point p in points)
				if (Math.Abs((b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X)) / length > length * 0.1f)
					return false;
			return true;
		}

		public static int categorize(Point[] points)
		{
			if (points.Length < 3) return 1;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			double turn = 0, dir = double.NaN;
			for (int i = 0; i < points.Length; i++)
			{
				minX = Math.Min(minX, points[i].X); minY = Math.Min(minY, points[i].Y);
				maxX = Math.Max(maxX, points[i].X); maxY = Math.Max(maxY, points[i].Y);
				if (i == 0 || Gesture.Distance(points[i - 1], points[i]) == 0) continue;
				double d = Math.Atan2(points[i].Y - points[i - 1].Y, points[i].X - points[i - 1].X);
				double t = double.IsNaN(dir) ? 0 : d - dir;
				turn += t > Math.PI ? t - 2 * Math.PI : t < -Math.PI ? t + 2 * Math.PI : t;
				dir = d;
			}
			bool closed = Gesture.Distance(points[0], points[points.Length - 1]) < Math.Max(maxX - minX, maxY - minY) * 0.3f;
			return closed && Math.Abs(turn) > 1.5 * Math.PI ? 0 : 1;
		}
	}
}
