/*
 * Draws a two-point line from the InputManager's mouse position to the catapult hinge, and hides
 * it whenever MousePosition equals Vector3.zero.
 */
using UnityEngine;

public class PathRenderer : MonoBehaviour {
	
	private InputManager		mCameraInput;
	public  LineRenderer			lineRenderer;
	
	void Start ()
	{
		mCameraInput     = (InputManager) Camera.main.GetComponent("InputManager");
	}
	void Update(){
		if(mCameraInput.MousePosition != Vector3.zero){
			lineRenderer.SetVertexCount(2);
			lineRenderer.SetPosition(0,mCameraInput.MousePosition);
			lineRenderer.SetPosition(1,mCameraInput.CatapultHinge);
		}
		else{
			lineRenderer.SetVertexCount(0);
		}	
	}
	
}
