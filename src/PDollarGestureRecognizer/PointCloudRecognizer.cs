// $P point-cloud recognizer (greedy cloud matching) and the stroke checks DataGestures uses.
using System;

namespace PDollarGestureRecognizer
{
	/// <summary>
	/// Keeps static state between calls (skipClass, debug, category, intersects), so results depend
	/// on what was called before.
	/// </summary>
	public class PointCloudRecognizer
	{
		public const float MIN_SCORE = 0.7f;
		public const int MAX_CROSSINGS = 3;
		public const double MAX_TURNS = 4.5;
		public static int category; // 0: one closed round loop (DataGestures may read it as "0"), 1: anything else
		public static int intersects;
		public static string debug = "";
		static string skipClass;

		/// <summary>
		/// Picks the template nearest the candidate, skipping the class set by secondCheck, then
		/// clears that skip. The score is 1 - 4·best/16.5 for 32 samples, clamped at 0: best 1.65
		/// gives 0.6, below 0.7, so the result is "?". Results are also rejected at more than 3
		/// crossings or more than 4.5π of total turning. With no templates, the score is 0 and the
		/// result is "?".
		/// </summary>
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
			result.Score = Math.Max(0f, 1f - 4f * best / ((Gesture.SAMPLES + 1) / 2f));
			int crossings = Crossings(candidate.Points);
			double turning = Turning(Smooth(candidate.Points), false) / Math.PI;
			debug = result.GestureClass + " " + result.Score.ToString("0.00") + " x" + crossings + " t" + turning.ToString("0.0");
			if (result.Score < MIN_SCORE || crossings > MAX_CROSSINGS || turning > MAX_TURNS) result.GestureClass = "?";
			return result;
		}

		/// <summary>
		/// Tries start indices every floor(√n) points, which for 32 is 0, 5, … 30 (7 starts),
		/// matching in both directions. Both arrays must be the same length, which Gesture ensures.
		/// </summary>
		static float GreedyCloudMatch(Point[] a, Point[] b)
		{
			int step = (int)Math.Sqrt(a.Length);
			float min = float.MaxValue;
			for (int i = 0; i < a.Length; i += step)
				min = Math.Min(min, Math.Min(CloudDistance(a, b, i), CloudDistance(b, a, i)));
			return min;
		}

		/// <summary>
		/// Each point greedily takes the nearest unmatched point. Its distance is weighted from 1
		/// down to 1/n by match order, so the earliest matches count most.
		/// </summary>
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

		/// <summary>
		/// Counts non-adjacent segment pairs whose endpoints lie strictly on opposite sides of each
		/// other and that meet at more than 30° (|sin| &gt; 0.5). Shallow or touching crossings are
		/// not counted.
		/// </summary>
		static int Crossings(Point[] p)
		{
			int count = 0;
			for (int i = 0; i + 1 < p.Length; i++)
				for (int j = i + 2; j + 1 < p.Length; j++)
				{
					float ux = p[i + 1].X - p[i].X, uy = p[i + 1].Y - p[i].Y, vx = p[j + 1].X - p[j].X, vy = p[j + 1].Y - p[j].Y;
					float cross = ux * vy - uy * vx;
					if (Side(p[i], p[i + 1], p[j]) * Side(p[i], p[i + 1], p[j + 1]) < 0 && Side(p[j], p[j + 1], p[i]) * Side(p[j], p[j + 1], p[i + 1]) < 0
						&& Math.Abs(cross) > 0.5f * Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy)))
						count++;
				}
			return count;
		}

		static float Side(Point a, Point b, Point c)
		{
			return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
		}

		/// <summary>
		/// The skip applies to the next Classify only.
		/// </summary>
		public static void secondCheck(string gestureClass)
		{
			skipClass = gestureClass;
		}

		/// <summary>
		/// A stroke counts as straight when every point lies within 10% of the chord length from
		/// the start-to-end line: a 100-long chord allows up to 10. Fewer than 2 points, or equal
		/// ends, give false.
		/// </summary>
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

		/// <summary>
		/// Returns 0 when the ends lie within 30% of the larger bounding side and the net signed
		/// turning is between 1.5π and 3π (0.75 to 1.5 turns); otherwise returns 1. Fewer than 3
		/// points give 1.
		/// </summary>
		public static int categorize(Point[] points)
		{
			if (points.Length < 3) return 1;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (Point p in points)
			{
				minX = Math.Min(minX, p.X); minY = Math.Min(minY, p.Y);
				maxX = Math.Max(maxX, p.X); maxY = Math.Max(maxY, p.Y);
			}
			double turn = Math.Abs(Turning(points, true));
			bool closed = Gesture.Distance(points[0], points[points.Length - 1]) < Math.Max(maxX - minX, maxY - minY) * 0.3f;
			return closed && turn > 1.5 * Math.PI && turn < 3 * Math.PI ? 0 : 1;
		}

		/// <summary>
		/// Interior points become 1-2-1 weighted averages of their neighbours, and endpoints are
		/// kept. Reads come from the original array, so earlier updates do not feed later ones.
		/// </summary>
		static Point[] Smooth(Point[] p)
		{
			Point[] q = (Point[])p.Clone();
			for (int i = 1; i + 1 < p.Length; i++)
				q[i] = new Point((p[i - 1].X + 2 * p[i].X + p[i + 1].X) / 4, (p[i - 1].Y + 2 * p[i].Y + p[i + 1].Y) / 4, p[i].StrokeID);
			return q;
		}

		/// <summary>
		/// Adds heading changes between non-zero steps, each wrapped into [-π, π]. Signed mode
		/// gives the net rotation; unsigned mode gives the total. The first step contributes 0.
		/// </summary>
		static double Turning(Point[] points, bool signed)
		{
			double turn = 0, dir = double.NaN;
			for (int i = 1; i < points.Length; i++)
			{
				if (Gesture.Distance(points[i - 1], points[i]) == 0) continue;
				double d = Math.Atan2(points[i].Y - points[i - 1].Y, points[i].X - points[i - 1].X);
				double t = double.IsNaN(dir) ? 0 : d - dir;
				t = t > Math.PI ? t - 2 * Math.PI : t < -Math.PI ? t + 2 * Math.PI : t;
				turn += signed ? t : Math.Abs(t);
				dir = d;
			}
			return turn;
		}
	}
}
