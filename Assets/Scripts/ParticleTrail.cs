/*
 * Records the flight path of the current projectile as a line. While the trail is active, Update
 * samples the projectile's position every timeBetweenParticles seconds and draws the samples, plus
 * one extra vertex that follows the projectile live. ClearTrail empties the path, and AddDot marks
 * the last sampled point with a dot object. Baseball switches projectile to the middle ball on a
 * split, so the trail continues along that ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleTrail : MonoBehaviour {
	
	public Transform    projectile;
	public float        timeBetweenParticles = 0.1f;
	public GameObject   particleDot;
	public LineRenderer	lineRenderer;
	
	private bool        mIsActive;
	/// <summary>
	/// Starting at 1 makes the first active frame take a sample at once, because 1 exceeds the
	/// default 0.1 s interval.
	/// </summary>
	private float       mTimer = 1.0f;
	private List<Vector3> mPositions = new List<Vector3>();
	
	private GameObject  mParticleDot;
	
	public bool IsActive
	{
		get { return mIsActive; }
		set { mIsActive = value; }
	}

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (mIsActive)
        {
            mTimer += Time.deltaTime;
			
			if (mTimer >= timeBetweenParticles)
			{
				if (projectile != null)
                {
                    mPositions.Add(projectile.position);
                }
				
				mTimer = 0.0f;
			}
		}

		// The vertex count always reserves one slot past the samples. When the projectile is gone
		// or the trail is inactive, that last slot is not set here.
		lineRenderer.SetVertexCount(mPositions.Count + 1);
		if(mPositions.Count > 0) {
			for(int i = 0;i < mPositions.Count;i++){
				lineRenderer.SetPosition(i,mPositions[i]);
			}
			if(projectile != null && mIsActive){
				lineRenderer.SetPosition(mPositions.Count,projectile.position);
			}
		}
    }
	
	public void ClearTrail()
	{
		mPositions.Clear();
		if (mParticleDot != null)
		{
			Destroy(mParticleDot);
		}
	}
	
	public void AddDot(Vector3 dotPosition)
	{
		if (mPositions.Count > 0)
		{
			// Only the newest dot is kept in mParticleDot, so ClearTrail destroys just that one.
			// Nothing is placed while there are no samples.
			mParticleDot = (GameObject) Instantiate (particleDot, mPositions[mPositions.Count-1], particleDot.transform.rotation);
		}
	}
	
}
