/*
 * Loads gesture templates from XML text assets and classifies a drawn stroke into a class string.
 * The stroke is classified by hand-tuned geometric checks first, then matched against the
 * templates with PointCloudRecognizer. Start must fill gestureExamples before RecognizeGesture
 * runs, because every template match uses that array. RecognizeGesture writes category and
 * intersects into static fields of PointCloudRecognizer, and calls secondCheck before some
 * re-classifications, so recognizer state persists between calls. The small rectangle helpers
 * serve only the geometric checks. IsRequiredGestureRecognized steps through requiredGestureNames
 * in order, one match at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.IO;
using System.Globalization;
using PDollarGestureRecognizer;

public class DataGestures : MonoBehaviour {

	/// <summary>
	/// Names in the order they must be matched by IsRequiredGestureRecognized, written with
	/// underscores; template names have underscores turned into spaces, so the comparison converts
	/// them back.
	/// </summary>
	public string[] requiredGestureNames = { "updown_line", "valahar_arc", "leftdown_corner", "circle" };
	/// <summary>
	/// Index into requiredGestureNames of the gesture expected next; only a successful match moves
	/// it forward.
	/// </summary>
	private int currentGestureIndex = 0;
	/// <summary>
	/// Stays null until Start runs; it is the template set that every Classify call in
	/// RecognizeGesture matches against.
	/// </summary>
	private Gesture[] gestureExamples = null;
	/// <summary>
	/// A single segment between two consecutive stroke points, used only by the self-crossing
	/// count.
	/// </summary>
	private struct myLine{
		public Vector3 StartPoint;
		public Vector3 EndPoint;
	}

	// Use this for initialization
	void Start () {
		// Templates are loaded once, here, so any gesture recognized before Start has run has no
		// templates to match.
		gestureExamples = LoadGesturesData ();
	}
	
	private Gesture[] LoadGesturesData()
	{
		List<Gesture> gestures = new List<Gesture>();
		
		string[] gestureSets = new string[0];
		
		// Reads every TextAsset under this resources path; each asset is expected to hold one
		// gesture as XML.
		UnityEngine.Object[] gestureData = Resources.LoadAll( "TextData/GestureSet", typeof( TextAsset ) );
		
		gestureSets = new string[ gestureData.Length ];
		for ( int i = 0; i < gestureData.Length; i++ )
		{
			gestureSets[i] = ( gestureData[i] as TextAsset ).text;
		}
		
		foreach ( string gestureSet in gestureSets)
		{
			Gesture gesture = ReadGestureDataString( gestureSet );
			// A template that failed to parse comes back null and is dropped, so the array can be
			// shorter than the number of assets.
			if ( gesture != null )
				gestures.Add( gesture );
		}
		
		return gestures.ToArray();
	}
	
	/// <summary>
	/// Parses one gesture XML string by streaming over its elements: Gesture gives the name, each
	/// Stroke starts a new stroke ID, and each Point adds X and Y with the current stroke ID.
	/// </summary>
	public static Gesture ReadGestureDataString(string data)
	{
		List< Point > points = new List< Point >();
		XmlTextReader xmlReader = null;
		// Starts at -1 so the first Stroke element makes it 0; a Point that appears before any
		// Stroke keeps -1.
		int strokeID = -1;
		string gestureName = string.Empty;

		try
		{
			StringReader stringReader = new StringReader( data );
			xmlReader = new XmlTextReader( stringReader );
			
			while ( xmlReader.Read() )
			{
				if ( xmlReader.NodeType == XmlNodeType.Element )
				{
					switch ( xmlReader.Name )
					{
					case "Gesture":
						gestureName = xmlReader[ "Name" ];
						
						// Keeps the text before the last '~' and then turns underscores into
						// spaces, so "updown_line~2" becomes "updown line".
						if ( gestureName.Contains( "~" ) )
						{
							gestureName = gestureName.Substring( 0, gestureName.LastIndexOf( '~' ) );
						}
						//words sometimes contains underscore in them
						//remove them so that gestureName matches phrases in eduQuiz scene 
						if(gestureName.Contains("_"))
						{
							gestureName = gestureName.Replace('_', ' ');
						}
						break;
					case "Stroke":
						strokeID++;
						break;
					case "Point":
						// The invariant culture makes "12.5" parse the same on every device
						// locale; a missing or malformed X or Y throws and lands in the catch
						// below.
						points.Add( 
							new Point( 
								float.Parse( xmlReader[ "X" ], CultureInfo.InvariantCulture ),
								float.Parse( xmlReader[ "Y" ], CultureInfo.InvariantCulture ),
								strokeID 
								)
							);
						break;
					}
				}
			}
		}
		catch ( Exception e )
		{
			// A damaged template is left out, not read in part.
			Debug.LogError( e.Message );
			return null;
		}
		finally
		{
			if (xmlReader != null)
				xmlReader.Close();
		}
		
		return new Gesture( points.ToArray(), gestureName );
	}

	/// <summary>
	/// Returns a class string for the stroke. A near-vertical straight line returns "1" early, and
	/// a closed round stroke can return "0". Otherwise the template match decides, and its "8",
	/// "5", "9" and "3" results can be re-checked and reclassified.
	/// </summary>
	public  string RecognizeGesture(List<Point> currentGesturePoints) {
		// Built with an empty name because only its points matter to Classify.
		Gesture gesture = new Gesture(currentGesturePoints.ToArray(), "");
		
		// These static results are read later in this method (category for "0", intersects for "5"
		// and "9"), so both must be set before any check below runs.
		PointCloudRecognizer.category = PointCloudRecognizer.categorize (currentGesturePoints.ToArray());
		PointCloudRecognizer.intersects = isLineCollide(currentGesturePoints); //Critically for Rounds
		Point[] points = currentGesturePoints.ToArray();
		if (PointCloudRecognizer.detectStraightLine (currentGesturePoints.ToArray ())) {
			Point start = currentGesturePoints.ToArray () [0];
			Point end = currentGesturePoints.ToArray () [currentGesturePoints.ToArray ().Length - 1];
			float dir = Mathf.Atan2(end.Y - start.Y , end.X - start.X);
			// The tolerance is 2π/10, about 0.63 rad or 36°; a straight stroke whose direction
			// lies within this of ±π/2 counts as vertical.
			double angleTolerance = 2 * Mathf.PI / 10.0f;
			if (Mathf.Abs(dir - Mathf.PI/2.0f) < angleTolerance || Mathf.Abs(dir + Mathf.PI/2.0f) < angleTolerance) {
				Result result = new Result ();
				result.GestureClass = "1";
				result.Score = 0.0f;
				return result.GestureClass;
			}
			if(Mathf.Abs(dir) < angleTolerance || Mathf.Abs(dir + Mathf.PI) < angleTolerance || Mathf.Abs(dir - Mathf.PI) < angleTolerance)
			{
				Result result = new Result ();
				result.GestureClass = "-";
				result.Score = 0.0f;
			}
		} 
		
		else 
		{
			// The centre of the point bounding box stands in for the stroke's centre in the radius
			// and turning tests below.
			PRect rect = rectFromPoints(points);
			Point GestureCentroid = new Point(CGRectGetMidX(rect), CGRectGetMidY(rect), 0);
			
			float minDist = 10000.0f;
			
			// Finds the smallest gap between any point in the first third and any point in the
			// last third. With 30 points, sp is 10, so points 0–9 are compared with points 20–29.
			// A small gap means the stroke closes on itself.
			for (int sp = Math.Max(points.Length/3, 1), p=0, last_p=points.Length-sp; p < sp; p++) {
				for (int lp=last_p; lp < points.Length; lp++) {
					Point first = points[p];
					Point last = points[lp];
					
					float len = Mathf.Sqrt(Mathf.Pow(first.X - last.X,2) + Mathf.Pow(first.Y - last.Y,2));
					minDist = Mathf.Min(minDist, len);
				}
			}
			
			// rectSize is half the larger box side. The clap test allows start and end heights to
			// differ by less than the box height divided by 3.5.
			float rectSize = Mathf.Max(rect.size.width, rect.size.height) / 2;
			float threshold = rect.size.height / 3.5f;
			
			//Circle  &  CLAP  &  Arabic haa!!
			bool containsSteepStraightLines = false;
			// This check runs only when the start and end differ in height by more than a fifth of
			// the box. It then looks for a straight, steep first or last third, and such a stroke
			// is not treated as round.
			if (Mathf.Abs(currentGesturePoints[0].Y - currentGesturePoints[currentGesturePoints.Count - 1].Y)
			    > rect.size.height / 5) 
			{
				Point[] pointsTop = NSMakeRange(currentGesturePoints.ToArray(), 0, currentGesturePoints.Count / 3);
				Point[] pointsBottom = NSMakeRange(currentGesturePoints.ToArray(), currentGesturePoints.Count - currentGesturePoints.Count / 3, currentGesturePoints.Count);
				
				bool topIsLine = PointCloudRecognizer.detectStraightLine(pointsTop);
				float topDir = Mathf.Atan2(pointsTop[0].Y - pointsTop[pointsTop.Length - 1].Y,pointsTop[0].X - pointsTop[pointsTop.Length - 1].X);
				
				bool bottomIsLine = PointCloudRecognizer.detectStraightLine(pointsBottom);
				float bottomDir = Mathf.Atan2(pointsBottom[0].Y - pointsBottom[pointsBottom.Length - 1].Y, pointsBottom[0].X - pointsBottom[pointsBottom.Length - 1].X);
				
				// The tolerance is 2π/14, about 25.7°. The direction is measured from the last
				// point to the first, but testing both +π/2 and −π/2 makes the sign irrelevant.
				double angleTolerance = 2 * Mathf.PI / 14.0f;
				if(topIsLine)
				{
					if(Mathf.Abs(topDir - Mathf.PI/2.0f) < angleTolerance || Mathf.Abs(topDir + Mathf.PI/2.0f) < angleTolerance)
					{
						containsSteepStraightLines = true;
					}
				}
				
				if(bottomIsLine)
				{
					if(Mathf.Abs(bottomDir - Mathf.PI/2.0f) < angleTolerance || Mathf.Abs(bottomDir + Mathf.PI/2.0f) < angleTolerance)
					{
						containsSteepStraightLines = true;
					}
				}
			}
			// Example with a box of 100×80: rectSize is 50, so a circle needs minDist below about
			// 16.7. A clap needs minDist below 50 and a start-to-end height gap below about 22.9.
			bool isCircle = minDist < rectSize / 3;
			bool isClap = minDist < rectSize && (Mathf.Abs(currentGesturePoints[0].Y - currentGesturePoints[currentGesturePoints.Count - 1].Y) < threshold);
			
			if (isCircle || isClap) 
			{
				if (!containsSteepStraightLines && points.Length > 0) 
				{
					float[] distArray = new float[points.Length];
					float sum = 0;
					
					for(int p = 0; p < points.Length; p++) 
					{
						Point point = points[p];
						distArray[p] = Mathf.Sqrt(Mathf.Pow(point.X - GestureCentroid.X, 2) + Mathf.Pow(point.Y - GestureCentroid.Y, 2));
						sum += distArray[p];
					}
					
					// sum now holds the mean distance from the box centre, a rough radius.
					sum /= points.Length;

					Point firstPoint = points[0];
					float previousAngle = Mathf.Atan2(firstPoint.Y - GestureCentroid.Y, firstPoint.X - GestureCentroid.X);
					// The first fifth of the points sets the average turning direction around the
					// centroid.
					int leadPoints = points.Length / 5 ;
					float direction = 0.0f; float reversals = 0.0f;
					for(int i = 1; i < points.Length; i++) 
					{
						firstPoint = points[i];
						float currentAngle = Mathf.Atan2(firstPoint.Y - GestureCentroid.Y, firstPoint.X - GestureCentroid.X);
						float dif = currentAngle - previousAngle;
						
						// Wraps each step into the range −π to π, so passing the ±π seam of Atan2
						// counts as a small turn and not a full turn.
						if (dif > Mathf.PI) dif -= 2 * Mathf.PI;
						if (dif < -Mathf.PI) dif += 2 * Mathf.PI;
						
						if (i <= leadPoints) 
						{
							direction += dif;
							// With fewer than 5 points leadPoints is 0, so this division never
							// runs and direction stays as the raw sum.
							if (i == leadPoints)
								direction /= leadPoints;
						} 
						else if ((dif > 0 && direction < 0) || (dif < 0 && direction > 0)) 
						{
							// A reversal is any step after the lead points that turns against the
							// averaged lead direction.
							reversals ++;
						}	
						previousAngle = currentAngle;
					}
					// For "0" the radius must exceed 15 units and categorize must return 0.
					// Reversals are capped at max(1, n/8), so 40 points allow 5 reversals and 6
					// points allow 1.
					if(sum > 15 && reversals <= Mathf.Max(1, points.Length / 8) && PointCloudRecognizer.category == 0) 
					{
						Result result = new Result ();
						result.GestureClass = "0";
						result.Score = 0.0f;
						return result.GestureClass;
					}
				}
			}
		}
		
		// Every stroke that did not return above reaches the template match, including straight
		// strokes that are not near-vertical.
		Result recognitionResult = PointCloudRecognizer.Classify(gesture, gestureExamples);
		
		if (recognitionResult.GestureClass == "8") 
		{
			// For an "8", the last fifth of the points is tested; if it is a straight,
			// near-horizontal line, the stroke is reclassified after secondCheck("8").
			Point[] bottomPoints = NSMakeRange(currentGesturePoints.ToArray(), currentGesturePoints.Count - currentGesturePoints.Count / 5, currentGesturePoints.Count);
			if(bottomPoints.Length > 0){
				Point firstPoint = bottomPoints[0];
				Point lastPoint = bottomPoints[bottomPoints.Length - 1];
				
				float direction = Mathf.Atan2(lastPoint.Y - firstPoint.Y, lastPoint.X - firstPoint.X);
				double angleTolerance = 2 * Mathf.PI / 10; 
				bool isLine = PointCloudRecognizer.detectStraightLine(bottomPoints);
				
				if(Mathf.Abs(direction) < angleTolerance || Mathf.Abs(direction + Mathf.PI) < angleTolerance || Mathf.Abs(direction - Mathf.PI) < angleTolerance)
				{
					if(isLine)
					{
						PointCloudRecognizer.secondCheck("8");
						Result result = PointCloudRecognizer.Classify(gesture, gestureExamples);
						recognitionResult = result;
					}
				}
			}
		}
		
		// intersects counts each crossing twice, so "> 1" means the "5" stroke crosses itself at
		// least once, which triggers secondCheck("5") and a new match.
		if (recognitionResult.GestureClass == "5" && PointCloudRecognizer.intersects > 1) 
		{
			PointCloudRecognizer.secondCheck("5");
			Result result = PointCloudRecognizer.Classify(gesture, gestureExamples);
			recognitionResult = result;
		}
		
		if (recognitionResult.GestureClass == "9") 
		{
			// For a "9", the first quarter of the points is tested, and the class is kept at once
			// if the stroke crosses itself anywhere.
			Point[] TopPoints = NSMakeRange(currentGesturePoints.ToArray(), 0, currentGesturePoints.Count / 4);
			if(TopPoints.Length > 0){
				Point firstPoint = TopPoints[0];
				Point lastPoint = TopPoints[TopPoints.Length - 1];
				
				float direction = Mathf.Atan2(lastPoint.Y - firstPoint.Y, lastPoint.X - firstPoint.X);
				double angleTolerance = 2 * Mathf.PI / 10; 
				bool isLine = PointCloudRecognizer.detectStraightLine(TopPoints);
				
				if(PointCloudRecognizer.intersects > 1)
				{
					return recognitionResult.GestureClass;
				}
				
				if(Mathf.Abs(direction) < angleTolerance || Mathf.Abs(direction + Mathf.PI) < angleTolerance || Mathf.Abs(direction - Mathf.PI) < angleTolerance)
				{
					// Reclassifies only when the first quarter is a straight, near-horizontal line
					// drawn right to left, that is, when its first point lies to the right of its
					// last.
					if(isLine && firstPoint.X > lastPoint.X)
					{
						PointCloudRecognizer.secondCheck("9");
						Result result = PointCloudRecognizer.Classify(gesture, gestureExamples);
						recognitionResult = result;
					}
				}
			}
		}
		
		if (recognitionResult.GestureClass == "3") 
		{
			// For a "3", only the direction of the first quarter matters: if it ends left of where
			// it started, the stroke is reclassified after secondCheck("3").
			Point[] TopPoints = NSMakeRange(currentGesturePoints.ToArray(), 0, currentGesturePoints.Count / 4);
			if(TopPoints.Length > 0){
				Point firstPoint = TopPoints[0];
				Point lastPoint = TopPoints[TopPoints.Length - 1];
				
				if(firstPoint.X > lastPoint.X)
				{
					PointCloudRecognizer.secondCheck("3");
					Result result = PointCloudRecognizer.Classify(gesture, gestureExamples);
					recognitionResult = result;
				}
			}
		}
		return recognitionResult.GestureClass;
	}
	
	
	/// <summary>
	/// Copies point[first] through point[end − 1]; end is exclusive, so (0, 3) gives three points,
	/// and first ≥ end gives an empty array.
	/// </summary>
	public Point[] NSMakeRange(Point[] point, int first, int end)
	{
		List<Point> list = new List<Point> ();
		for ( int i = first; i < end; i++ )
		{
			list.Add (point[i]);
		}
		
		return list.ToArray();
	}
	
	public float CGRectGetMidX(PRect rect)
	{
		return rect.origin.X + rect.size.width / 2;
	}
	
	public float CGRectGetMidY(PRect rect)
	{
		return rect.origin.Y + rect.size.height / 2;
	}
	
	/// <summary>
	/// Grows a box from 1×1 boxes around each point. Points (0,0) and (10,5) give origin (0,0) with
	/// width 11 and height 6, and an empty array gives an all-zero box.
	/// </summary>
	public PRect rectFromPoints(Point[] points)
	{
		PRect rect = new PRect(0.0f, 0.0f, 0.0f, 0.0f);
		for (int i=0; i<points.Length; i++)
		{
			// A zero width marks the box as not yet started; after the first point the width is at
			// least 1.
			if (rect.size.width == 0.0f)
			{
				rect = RectMake(points[i].X,points[i].Y, 1.0f, 1.0f);
			}
			else
			{
				rect = RectUnion(rect, RectMake(points[i].X,points[i].Y, 1.0f, 1.0f));
			}
		}
		return rect;
	}
	
	public PRect RectMake(float x, float y, float width, float height)
	{
		return new PRect(0.0f, 0.0f, 0.0f, 0.0f)
		{
			origin =
			{
				X = x,
				Y = y
			},
			
			size = 
			{
				width = width,
				height = height
			}
		};
	}
	
	/// <summary>
	/// Returns the smallest box that holds both boxes: the minimum of the origins and the maximum
	/// of the far edges.
	/// </summary>
	public PRect RectUnion(PRect r1, PRect r2)
	{
		float x1 = r1.origin.X + r1.size.width;
		float x2 = r2.origin.X + r2.size.width;
		float y1 = r1.origin.Y + r1.size.height;
		float y2 = r2.origin.Y + r2.size.height;
		
		return RectMake(Math.Min(r1.origin.X, r2.origin.X), Math.Min(r1.origin.Y, r2.origin.Y), Math.Max(x1, x2) - Math.Min(r1.origin.X, r2.origin.X), Math.Max(y1, y2) - Math.Min(r1.origin.Y, r2.origin.Y));
	}
	/// <summary>
	/// Compares the name with underscores restored against the expected entry, and advances to the
	/// next entry only on a match.
	/// </summary>
	public bool IsRequiredGestureRecognized(string reconizedGestureName)
	{
		bool returnValue = (reconizedGestureName.Replace(' ', '_') == requiredGestureNames[currentGestureIndex]);
		
		if(returnValue)
		{			
			currentGestureIndex++;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Works on the list it is given, not a copy. After an optional reversal it appends a mirror
	/// image of the stroke reflected about its highest Y, so n points become 2n.
	/// </summary>
	public List<Point> mirroredStroke(List<Point> pointtoMirror){
		
		List<Point> stroke = pointtoMirror;
		// maxY starts at 0, so if no point has a positive Y the reflection line stays at 0 and
		// pointWithMaxY stays 0.
		float maxY = 0.0f;   //to get highest y value on stroke
		float minY = 11100.0f;
		int pointWithMaxY = 0; 		//to get number of points with maxY value in stroke
		int pointNum = stroke.Count;
		for(int i =0; i < pointNum; i++){
			Point aPoint = stroke[i];
			minY = Mathf.Min(aPoint.Y,minY);
			if(aPoint.Y > maxY){
				maxY = aPoint.Y;
				pointWithMaxY = i;
			}
		}
		
		// correct stroke so that the last point appears at the end of the array.
		if(pointWithMaxY  < pointNum/2){
			// Reverses the caller's list in place when the highest point lies in the first half,
			// so the highest point ends up in the second half.
			stroke.Reverse();
		}
		
		// add the mirrored points. 
		for (int i = pointNum - 1; i >= 0; i--) {
			Point aPoint = stroke[i];
			// The formula reduces to 2·maxY − Y, so with maxY 10 a point at Y 4 maps to 16. The
			// stroke ID of each new point is its source index.
			Point newPoint = new Point(aPoint.X,2*maxY -minY -(aPoint.Y -minY),i);
			stroke.Add(newPoint);
		}
		
		return stroke; 
	}
	/// <summary>
	/// Counts crossings between segments of consecutive points. Segments that share an endpoint are
	/// excluded, so neighbouring segments never count. Fewer than 2 points give 0.
	/// </summary>
	private int isLineCollide(List<Point> pointtoCheck){
		int intersectCount = 0;
		List<Vector3> transPoints = translateToVector (pointtoCheck);
		if (transPoints.Count < 2)
		{
			return 0;
		}
		int lineCounter = transPoints.Count - 1;
		myLine[] lineArray= new myLine[lineCounter];
		// With exactly one segment the array keeps default zero vectors, but the only pair is that
		// segment with itself, which the start-point check skips.
		if (lineCounter > 1) {
			for(int j =0; j<lineCounter;j++){
				lineArray[j].StartPoint = transPoints[j];
				lineArray[j].EndPoint = transPoints[j+1];
			}
		}
		// Every pair is visited twice, (i,j) and (j,i), so each crossing adds 2. This is why the
		// checks elsewhere use "> 1".
		for (int i = 0; i < lineCounter; i++) {
			for(int j = 0; j < lineCounter; j++){
				// Skips a segment paired with itself, and any pair that starts at the same point
				// or ends at the same point.
				if (lineArray [i].StartPoint != lineArray [j].StartPoint && lineArray [i].EndPoint != lineArray [j].EndPoint) {
					if(isLinesIntersect(lineArray[i],lineArray[j]))
					{
						intersectCount++;
					}	
				}
			}
		}
		return intersectCount; 
	}

	private List<Vector3> translateToVector( List<Point> point){
		List<Vector3> result = new List<Vector3> ();
		for (int i = 0; i < point.Count; i++) {
			Vector3 element = new Vector3();
			element.x = point[i].X;
			element.y = point[i].Y;
			result.Add(element);
		}
		return result; 
	}
	private bool checkPoints(Vector3 pointA, Vector3 pointB){
		if (pointA.x == pointB.x && pointA.y == pointB.y) {
			return true;
				}
		return false;
	}
	private bool isLinesIntersect(myLine L1, myLine L2){
		// Touching at a shared endpoint is not a crossing, which keeps consecutive segments from
		// counting.
		if (checkPoints (L1.StartPoint, L2.StartPoint) || checkPoints (L1.StartPoint, L2.EndPoint) || checkPoints (L1.EndPoint, L2.StartPoint) || checkPoints (L1.EndPoint, L2.EndPoint)) {
			return false;		}
		
		// The segments cross when the ends of each lie on opposite sides of the other, or on it.
		// The bounding boxes must also overlap, for segments on one line.
		return (side(L1, L2.StartPoint) * side(L1, L2.EndPoint) <= 0 && side(L2, L1.StartPoint) * side(L2, L1.EndPoint) <= 0)
		        && ((Mathf.Max (L1.StartPoint.x, L1.EndPoint.x) >= Mathf.Min (L2.StartPoint.x, L2.EndPoint.x))
		        && (Mathf.Max (L2.StartPoint.x, L2.EndPoint.x) >= Mathf.Min (L1.StartPoint.x, L1.EndPoint.x))
		        && (Mathf.Max (L1.StartPoint.y, L1.EndPoint.y) >= Mathf.Min (L2.StartPoint.y, L2.EndPoint.y))
		        && (Mathf.Max (L2.StartPoint.y, L2.EndPoint.y) >= Mathf.Min (L1.StartPoint.y, L1.EndPoint.y)));
	}
	/// <summary>
	/// The 2D cross product of L's direction and the vector to the point: positive on one side,
	/// negative on the other, 0 when collinear.
	/// </summary>
	private float side(myLine L, Vector3 point){
		return (L.EndPoint.x - L.StartPoint.x) * (point.y - L.StartPoint.y) - (L.EndPoint.y - L.StartPoint.y) * (point.x - L.StartPoint.x);
	}
}
