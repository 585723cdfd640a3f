using UnityEngine;

public class PointsPopup : MonoBehaviour {

	/// <summary>
	/// Mode 0 zooms in, 1 holds, 2 zooms out and 3 destroys.
	/// </summary>
	private int 			displayMode;
	private Transform		mTransform;

	public float 			startScale = 0.01f;
	public float 			endScale = 1;
	public float 			zoomInSpeed = 2;
	public float 			zoomOutSpeed = 4;
	public float 			floatUpSpeed = 5;
	public float 			duration = 2.0f;
	
	private float 			scaleAmount;
	private float 			floatAmount;

	void Awake()
	{
		mTransform = transform;
		mTransform.localScale = new Vector3(startScale, startScale, startScale);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		floatAmount = floatUpSpeed * Time.deltaTime;
		switch(displayMode)
		{
		case 0:
			// Zoom in and float up
			scaleAmount = (zoomInSpeed * Time.deltaTime);
			mTransform.localPosition += new Vector3 (0, floatAmount, 0);
			// Only x and z grow, and y stays at startScale. With the defaults, going from 0.01 to
			// 1 takes about 0.5 s.
			mTransform.localScale += new Vector3 (scaleAmount, 0, scaleAmount);
			if (mTransform.localScale.x >= endScale)
			{
				displayMode = 1;
			}
			break;
		case 1:
			// Wait for duration
			// Note: Duration is countdown from time of creation, 
			//       not wait time from end of zoom out
			duration -= Time.deltaTime;
			
			if (duration < 0)
			{
				displayMode = 2;
			}
			break;
		case 2:
			scaleAmount = (zoomOutSpeed * Time.deltaTime);
			mTransform.localPosition += new Vector3 (0, -floatAmount, 0);
			mTransform.localScale += new Vector3 (-scaleAmount, 0, -scaleAmount);
			// At zoomOutSpeed 4 the shrink takes about 0.25 s while the popup sinks at the float
			// speed.
			if (mTransform.localScale.x <= startScale)
			{
				displayMode = 3;
			}
			break;
		case 3:
			Destroy(mTransform.gameObject);
			break;
		}
	}
}
