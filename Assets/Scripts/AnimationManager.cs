/*
 * Drives a character's legacy Animation component. During a pull-back, UpdatePullback scrubs three
 * layered clips from caller input. FinishThrow then sets them playing forward, and Update waits
 * for "down" to end, holds half a second, crossfades to "downUP" and queues "idle". The other Play
 * methods crossfade to named clips, and they check IsPlaying first so repeat calls do not restart
 * a clip.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour 
{
	/// <summary>
	/// Replaced in Start by the first Animation found on this object or its children.
	/// </summary>
	public Animation mAnimations;
	public string[] endAnimations;
	private bool mFootballPullback;
	private bool mBasketballPullback;
	/// <summary>
	/// Set by FinishThrow and cleared by Update when recovery starts; read through FallDown.
	/// </summary>
	private bool mFalldown;
	
	private float mAnimationTimer;
	private float mSitTimer;
	
	public bool FallDown
	{
		get { return mFalldown; }
	}
	// Use this for initialization
	void Start () 
	{
		//get animation component
		mAnimations = GetComponentInChildren<Animation>();
		
		//wrap mode
		mAnimations["idle"].wrapMode = WrapMode.Loop;
		
		// Higher layers override lower ones, ClampForever holds the last frame, and speed -1 plays
		// the clip from end to start.
		mAnimations["down"].layer = 1;
		mAnimations["down"].wrapMode = WrapMode.ClampForever;
		mAnimations["down"].speed = -1.0f;
		
		mAnimations["leanBack"].layer = 2;
		mAnimations["leanBack"].wrapMode = WrapMode.ClampForever;
		// Additive blending adds leanBack's motion on top of the other clips instead of replacing
		// them.
		mAnimations["leanBack"].blendMode = AnimationBlendMode.Additive;
		mAnimations["leanBack"].speed = -1.0f;
		
		mAnimations["arms"].layer = 3;
		mAnimations["arms"].wrapMode = WrapMode.ClampForever;
		
		PlayIdle();
	}
	
	void Update()
	{
		mAnimationTimer += Time.deltaTime;
		if(mFootballPullback && mAnimationTimer >= 0.5f)
		{
			mAnimations["football_throw"].time = 0.5f;
		}
		
		if(mBasketballPullback && mAnimationTimer >= 0.5f)
		{
			mAnimations["basketball_throw"].time = 0.5f; 
		}
		
		if(mFalldown)
		{
			// With speed 1 from FinishThrow, normalizedTime reaches 1 at the clip's end and
			// ClampForever holds it there, so the half-second sit only counts after the fall
			// completes.
			if(mAnimations["down"].normalizedTime >= 1.0f)
			{
				mSitTimer += Time.deltaTime;
				if(mSitTimer >= 0.5f)
				{
					mAnimations["down"].speed = -1.0f;
					mAnimations["leanBack"].speed = -1.0f;
					mAnimations.CrossFade("downUP", 0.5f, PlayMode.StopAll);
					mFalldown = false;
					mSitTimer = 0;
					// Idle starts only after downUP ends.
					mAnimations.PlayQueued("idle");
				}
			}
		}
	}
	
	public void UpdatePullback(float angle, float normalizedDistance, float normalizedHeight)
	{
		// Because speed is set to 0 below, these inputs set the pose directly; e.g. an angle of
		// 0.9 clamps to 0.7, so "down" never passes 70% of its length here, while the other two
		// use their full range.
		mAnimations["down"].normalizedTime = Mathf.Clamp(angle, 0.0f, 0.7f);
		mAnimations["leanBack"].normalizedTime = Mathf.Clamp(normalizedDistance, 0.0f, 1.0f);
		mAnimations["arms"].normalizedTime = Mathf.Clamp(normalizedHeight, 0.0f, 1.0f);
		
		mAnimations["down"].speed = 0.0f;
		mAnimations["leanBack"].speed = 0.0f;
		mAnimations["arms"].speed = 0.0f;
	}
	
	public void StartPullback()
	{
		mAnimations.Stop();
		mAnimations["down"].speed = -1.0f;
		mAnimations["leanBack"].speed = -1.0f;
		mAnimations.Play("leanBack");
		// Play starts leanBack, and Blend adds the other two on their own layers without stopping
		// it.
		mAnimations.Blend("down");
		mAnimations.Blend("arms");
	}
	
	public void FinishThrow()
	{
		mFalldown = true;
		mAnimations["down"].speed = 1.0f;
		mAnimations["leanBack"].speed = 1.0f;
	}
	
	public void PlayIdle()
	{
		// Idle requests are ignored while "sad" plays; otherwise the layered states are disabled
		// so they stop overriding idle.
		if(mAnimations.IsPlaying("sad") == false)
		{
			mAnimations["leanBack"].enabled = false;
			mAnimations["down"].enabled = false;
			mAnimations["arms"].enabled = false;
			
			if(mAnimations.IsPlaying("idle") == false)
				mAnimations.CrossFade("idle", 0.3f, PlayMode.StopAll);
		}
	}
	
	public void PlayExcited()
	{
		if(mAnimations.IsPlaying("excited_Editable") == false)
		{
			Debug.Log("Play excited");
			mAnimations.CrossFade("excited_Editable", 0.7f);
		}
	}
	public void PlayFistPump()
	{
		if(mAnimations.IsPlaying("fistPump_Editable") == false)
		{
			Debug.Log("Play fistPump");
			mAnimations.CrossFade("fistPump_Editable", 0.7f);
			transform.localRotation = Quaternion.Euler(new Vector3(0, 40, 0));
		}
	}
	public void PlayDance()
	{
		if(mAnimations.IsPlaying("dance_Editable") == false)
		{
			Debug.Log("Play dance");
			mAnimations.CrossFade("dance_Editable", 0.7f);
			transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
		}
	}
	
	public string PlayRandomAnimation()
	{
		// The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
		// Length-1; an empty array makes the lookup throw.
		int randomIndex = Random.Range(0, endAnimations.Length);
		PlayAnimation(endAnimations[randomIndex]);
		return endAnimations[randomIndex];
	}
	
	public void PlayAnimation(string animationName)
	{
		if(mAnimations.IsPlaying (animationName) == false)
		{
			if(animationName == "pushups" || animationName == "moonwalk" || animationName == "dance")
			{
				// Rotate is relative, so each start of one of these clips adds another 50 degrees
				// of yaw to the object holding the Animation.
				mAnimations.gameObject.transform.Rotate(0,50,0);
			}
			transform.Translate(0,0,-2.5f);
			
			Debug.Log("Play " + animationName);
			mAnimations.CrossFade(animationName, 0.7f);
			
			transform.localRotation = Quaternion.Euler(new Vector3(0, 40, 0));
		}
	}
	
	public void PlaySad()
	{
		if(mAnimations.IsPlaying("sad") == false)
		{
			Debug.Log("sad");
			mAnimations.CrossFade("sad");
			transform.localRotation = Quaternion.Euler(new Vector3(0, 40, 0));
		}
	}
	
	public void PlayWalk()
	{
		// Also restarts when walk-in is running backward, so a call after PlayWalkBackward flips
		// the direction.
		if(mAnimations.IsPlaying("walk-in") == false || mAnimations["walk-in"].speed < 0)
		{
			Debug.Log("Play walk in");
			
			mAnimations["leanBack"].enabled = false;
			mAnimations["down"].enabled = false;
			mAnimations["arms"].enabled = false;
			
			mAnimations["walk-in"].speed = 1.0f;
			mAnimations["walk-in"].wrapMode = WrapMode.Loop;
			mAnimations.CrossFade("walk-in", 0.3f, PlayMode.StopAll);
		}
	}
	
	public void PlayMoonwalk()
	{
		if(mAnimations.IsPlaying("moonwalk") == false)
		{
			Debug.Log("Play moonwalk");
			
			mAnimations["leanBack"].enabled = false;
			mAnimations["down"].enabled = false;
			mAnimations["arms"].enabled = false;
			
			mAnimations["moonwalk"].wrapMode = WrapMode.Loop;
			mAnimations.CrossFade("moonwalk");
		}
	}
	
	public void PlayWalkBackward()
	{
		if(mAnimations.IsPlaying("walk-in") == false || mAnimations["walk-in"].speed > 0)
		{
			mAnimations["walk-in"].speed = -1.0f;
			mAnimations.CrossFade("walk-in", 0.3f, PlayMode.StopAll);
		}
	}
	
	public void SpartyMoveAndIdle(float xOffset)
	{
		// Dead zone: 0.3 or -0.4 idles, 0.8 walks forward and -0.8 walks backward.
		if(Mathf.Abs(xOffset) <= 0.5f)
		{
			PlayIdle();
		}
		else
		{
			if(xOffset > 0)
				PlayWalk();
			else
				PlayWalkBackward();
		}
	}
	
	void ResetBooleans()
	{
		mFootballPullback = false;
		mBasketballPullback = false;
	}
}
