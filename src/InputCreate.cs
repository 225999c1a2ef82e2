/*
 * Captures one stroke from touch or mouse, draws it with the attached LineRenderer, and passes its
 * points to DataGestures for recognition when the stroke ends. Each stroke keeps two point lists:
 * world positions for drawing, and shifted screen positions for the recognizer. Once a stroke is
 * recognized, hasInput blocks new drawing until add or reset_pattern clears it. add can also write
 * the last recognized stroke to a file and offer it as plain text through the Android share sheet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using PDollarGestureRecognizer;

	[RequireComponent (typeof (LineRenderer))]
	public class InputCreate : MonoBehaviour {	
		bool IsTouchInProgress = false;
		bool IsMovementInTouch = false;
		bool WasMovementInTouch = false;
		bool IsMouseMovementStarted = false;
		bool IsGestureRecognizingNeeded = false;
		
		bool IsStartTrailSpawned = false;
		
		public Text path;
		public InputField inputName;
		LineRenderer lineRenderer;
		
		
		float linewidth = 20;
		float lineheight = 20;
		/// <summary>
		/// The recognized class as an integer; −1 means nothing recognized yet or a class string
		/// that is not a number.
		/// </summary>
		public int User_Input;
		/// <summary>
		/// True while a recognized stroke is held; it stops new strokes from starting.
		/// </summary>
		public bool hasInput = false;
		/// <summary>
		/// True from the start of a stroke until it is recognized.
		/// </summary>
		public bool user_inputing = false;
		int timer = 0;
		bool destroyLine = false;
		List<PDollarGestureRecognizer.Point> currentGesturePoints;
		List<PDollarGestureRecognizer.Point>  GesturePoints;
		string newGestureName = "";
	
		/// <summary>
		/// World positions copied into the line renderer every frame; only add and reset_pattern
		/// clear them.
		/// </summary>
		public List<Vector3> myPoints;
		
		string fileName = String.Empty;

	
		void Start () {
			Soal.getInst().Load_Soal();
			IsTouchInProgress = IsMouseMovementStarted = IsStartTrailSpawned = false;
			lineRenderer = GetComponent<LineRenderer>();
			lineRenderer.SetColors(Color.gray,Color.gray);
			lineRenderer.SetWidth(linewidth, lineheight);
			// Default file path built from the persistent data folder, the gesture name (still
			// empty here) and the file time.
			fileName = String.Format( "{0}/{1}-{2}.xml", Application.persistentDataPath, newGestureName, DateTime.Now.ToFileTime() );
			path.text = fileName;
			User_Input= -1;
		}
		
		/// <summary>
		/// Starts a new recognizer point list but appends to myPoints, so the drawn line keeps any
		/// earlier points until it is cleared.
		/// </summary>
		void StartGesture(Vector3 pos, Vector3 line)
		{
			IsTouchInProgress = true;
			IsMovementInTouch = WasMovementInTouch = false;
			IsGestureRecognizingNeeded = false;
			currentGesturePoints = new List<PDollarGestureRecognizer.Point>();
			
			lineRenderer.SetColors(Color.gray,Color.gray);
			if (myPoints == null) myPoints = new List<Vector3>();
			myPoints.Add(line);
			
			// Shifts screen coordinates for the recognizer. For pos (100, 1500): x = 640 and y =
			// 540; since 540 − 960 < 0, y becomes −540.
			float x = pos.x + 540;
			float y = pos.y - 960;
			
			if (y-960 < 0) y *= -1; //To invert y-axis
			currentGesturePoints.Add(new PDollarGestureRecognizer.Point(x, y, 1));
		}
		
		/// <summary>
		/// Called on every movement frame; the first call marks the stroke as ready for
		/// recognition, so a tap without movement is never recognized.
		/// </summary>
		void MoveGesture(Vector3 pos, Vector3 line){
			IsMovementInTouch = WasMovementInTouch = true;
			myPoints.Add(line);
			
			float x = pos.x + 540;
			float y = pos.y - 960;
			
			if (y-960 < 0) y *= -1; //To invert y-axis
			currentGesturePoints.Add(new PDollarGestureRecognizer.Point(x, y, 1));
			IsGestureRecognizingNeeded = true;
		}
		
		/// <summary>
		/// Adds an end point only for a non-zero position; every call here passes Vector3.zero, so
		/// only the in-progress flag is cleared.
		/// </summary>
		void FinishGesture(Vector3 pos)
		{
			if (IsTouchInProgress)
			{
				IsTouchInProgress = false;
				
				if (pos != Vector3.zero)
				{
					currentGesturePoints.Add(new PDollarGestureRecognizer.Point(pos.x, -pos.y, 1));
				}
			}
		}
		
		void Update () {
			Vector2 touchTrailPosition = new Vector2();
			
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				
				touchTrailPosition = touch.position;
				Vector3 screenpos = touch.position;
				// Uses the Camera on this same object and places the drawn point 10 units in front
				// of it.
				Vector3 worldpos = GetComponent<Camera>().ScreenToWorldPoint(screenpos);
				worldpos.z = 10;
				
				switch (touch.phase)
				{
					case TouchPhase.Began:
						if (!hasInput){
							if (!IsMouseMovementStarted)
							{
								IsMouseMovementStarted = true;
								StartGesture(touchTrailPosition, worldpos);
								user_inputing = true;
							}
						}
						break;
					case TouchPhase.Stationary:
						IsMovementInTouch = false;
						break;
					case TouchPhase.Moved:
						if (!hasInput){
							MoveGesture(touchTrailPosition, worldpos);
						}
						break;
					case TouchPhase.Ended:
						if (IsGestureRecognizingNeeded) { 
							GesturePoints = new List<PDollarGestureRecognizer.Point>();
							foreach(PDollarGestureRecognizer.Point poin in currentGesturePoints)
							{
								GesturePoints.Add(poin);
							}
							IsGestureRecognizingNeeded = false;
							// The recognizer returns a class string; "1" becomes 1, and any
							// non-numeric result becomes −1.
							User_Input = int.TryParse(GetComponent<DataGestures>().RecognizeGesture(GesturePoints), out int digit) ? digit : -1;
							hasInput = true;
							user_inputing = false;
						}
						break;
					case TouchPhase.Canceled:
						IsTouchInProgress = false;
						break;
					default:
						if (IsMouseMovementStarted)
						{
							FinishGesture(Vector3.zero);
							IsMouseMovementStarted = false;
						}
						break;
				}
			} 
			else if (Input.GetMouseButton(0))
			{
				if (!hasInput){
					touchTrailPosition = Input.mousePosition;
					Vector3 screenpos = Input.mousePosition;
					Vector3 worldpos = GetComponent<Camera>().ScreenToWorldPoint(screenpos);
					worldpos.z = 10;
					// The press frame starts the stroke, and each later frame with the button held
					// adds a point to it.
					if(Input.GetMouseButtonDown(0))
					{
						if (!IsMouseMovementStarted)
						{
							IsMouseMovementStarted = true;
							StartGesture(touchTrailPosition, worldpos);
							user_inputing = true;
						}
					}
					else
					{
						MoveGesture(touchTrailPosition, worldpos);
					}
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				// Release works like the touch Ended case: it copies the points, recognizes them
				// once, and then locks input.
				if (IsGestureRecognizingNeeded) { 
					GesturePoints = new List<PDollarGestureRecognizer.Point>();
					foreach(PDollarGestureRecognizer.Point poin in currentGesturePoints)
					{
						GesturePoints.Add(poin);
					}
					IsGestureRecognizingNeeded = false;
					User_Input = int.TryParse(GetComponent<DataGestures>().RecognizeGesture(GesturePoints), out int digit) ? digit : -1;
					hasInput = true;
					user_inputing = false;
				}
			}
			else
			{
				// Runs only on frames with no touch and no mouse button down, so a new stroke can
				// start after the current one ends.
				if (IsMouseMovementStarted)
				{
					FinishGesture(Vector3.zero);
					IsMouseMovementStarted = false;
				}
			}
			
			//redraw movement
			if(myPoints!=null){
				if (myPoints.Count > 0) {
					lineRenderer.SetVertexCount (myPoints.Count);
					for(int k =0; k< myPoints.Count; k++){
						lineRenderer.SetPosition(k,myPoints[k]);
					}
				}
			}
			else{
				if(destroyLine)
				{
					timer++;
					if(timer>=10)
					{
						lineRenderer.SetVertexCount(0);
						destroyLine = false;
						timer = 0;
					}
				}
			}
			if (IsTouchInProgress)
			{
				if (!WasMovementInTouch && !IsStartTrailSpawned)
				{
					Vector3 v = Camera.main.ScreenToWorldPoint(touchTrailPosition);
					v.z = 0;
				} else if (IsMovementInTouch)
				{	
					Vector3 v = Camera.main.ScreenToWorldPoint(touchTrailPosition);
					v.z = 0;
				}
			}
		}
	
		/// <summary>
		/// Writes the recognized stroke under the gesture name from the input field, then clears
		/// the drawing and unlocks input. It also shares the point list as text.
		/// </summary>
		public void add()
		{
			// Nothing is saved before a stroke has been drawn.
			if (GesturePoints == null) return;
			string content = "";
			newGestureName = inputName.text;
			// Only {0} and {1} are used in the format, so the path depends only on the typed name,
			// and the same name gives the same path.
			fileName = String.Format( "{0}/{1}.xml", "/sdcard/magictouch", newGestureName, DateTime.Now.ToFileTime() );
			path.text = fileName;
			content += "NAMA GESTURE == "+newGestureName+" \n";
			foreach(PDollarGestureRecognizer.Point poin in GesturePoints)
			{
				// Coordinates are cut to integers for the shared text only; the file gets the
				// points unchanged.
				content += " <Point X = \""+(int)poin.X + "\" Y = \"" + (int)poin.Y+ "\" T = \"0\" Pressure = \"0\" />\n";
			}
			GestureIO.WriteGesture(GesturePoints.ToArray(), newGestureName, fileName);
			lineRenderer.SetVertexCount(0);
			myPoints = new List<Vector3>();
			hasInput = false;
			StartCoroutine(sharecontent(content));
			newGestureName  = String.Empty;
		}
		
	/// <summary>
	/// Waits until the end of the frame, then, outside the editor, opens the Android chooser with a
	/// plain-text ACTION_SEND intent that carries the content.
	/// </summary>
	public IEnumerator sharecontent(string content)
	{
		yield return new WaitForEndOfFrame();	
		if(!Application.isEditor)
		{
		// Create intent class and object
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			
			// Set intent action to send
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			// Set text (EXTRA_TEXT) to content
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), content);
			
			// Set type
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			
			// Call createChooser method of activity class
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "YO BRO! WANNA SHARE?");
			currentActivity.Call("startActivity", jChooser);
		}
		// The GUITexture on this object is enabled whether or not the share sheet was shown.
		GetComponent<GUITexture>().enabled=true;
	}
	
	public void back_MM()
	{
		Application.LoadLevel("Main_Menu");
	}
	/// <summary>
	/// Clears the drawn line and the name field, and unlocks input without saving.
	/// </summary>
	public void reset_pattern()
	{
		lineRenderer.SetVertexCount(0);
		myPoints = new List<Vector3>();
		hasInput = false;
		inputName.text = String.Empty;
	}
}
