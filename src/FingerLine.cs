using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(LineRenderer))]
public class FingerLine : MonoBehaviour {

	public LineRenderer lineRenderer;
	
	public float time = 1f;
	public float repeat = 1f;
	public float linewidth = 20f;
	public float lineheight = 20f;
	public float treshold = 50f;

	private Vector3[] myPoints;

	public virtual void Start () {
		lineRenderer = GetComponent<LineRenderer>();
				
		lineRenderer.SetColors(Color.gray,Color.gray);
		lineRenderer.SetWidth(linewidth,lineheight);		
	}
	
	public virtual void checkPattern (Vector3[] array) {
		// array must hold at least one point; AddPoint always leaves myPoints with one or more.
		Vector3 p1 = array[0];
		Vector3 lastServOp = array[array.Length - 1];
		
		if (p1 != lastServOp) {
			for (int i = 0; i < array.Length; i++) {
	
				if (i > 0) {
					float angle = Vector3.Angle(p1, array[i]);
				}		
				p1 = array[i];
			}
		}		
	}
	
	public virtual void Update () {
			
		// Set the positions the will be drawn
			
		if (myPoints != null) {

			lineRenderer.SetVertexCount(myPoints.Length);		
		
			for (int i = 0; i < myPoints.Length; i++)
				lineRenderer.SetPosition(i,myPoints[i]);

		} else {
			lineRenderer.SetVertexCount(0);
		}
		
		// When to get a point
		if (Input.GetMouseButtonDown(0)) 
			InvokeRepeating ("AddPoint", time, repeat);

		// When to stop
		if (Input.GetMouseButtonUp(0)) {
			if (myPoints != null)
				checkPattern(myPoints);
				
			// Cancels every pending Invoke on this component, which stops AddPoint sampling.
			CancelInvoke ();
		}
	}
	
	public virtual void clear () {
		myPoints = null;		
	}

	public virtual void AddPoint () {
		// Create tmpPoint array with an extra Point
		Vector3[] tmpPoints = null;
		int i = 0;
		if (myPoints == null) {		
			tmpPoints = new Vector3[1];			
		} else {	
			tmpPoints = new Vector3[myPoints.Length + 1];	
		
			for (i = 0; i < myPoints.Length; i++)
				tmpPoints[i] = myPoints[i];
		}

		// Get the current position then transform to 3D position and store in tmpPoints array
		Vector3 screenPos = Input.mousePosition;
		// Distance in front of the camera at which the screen point is placed.
		screenPos.z = 10;
		// i is 0 on the first sample and myPoints.Length after the copy loop, so the new point
		// fills the last slot.
		tmpPoints[i] = GetComponent<Camera>().ScreenToWorldPoint(screenPos);
		
		// Store the actual lines from tmpPoints array
		myPoints = new Vector3[tmpPoints.Length];		
		
		for (i = 0; i < myPoints.Length; i++)
			myPoints[i] = tmpPoints[i];

	}	
}
