/*
 * Holds a snowman's facial expression as a state and shows it by setting one of four texture
 * offsets on the face material. Entering the lost, hit or dead state also plays that state's
 * sound. Other faces return to DefaultAngry two seconds after the last accepted change. PlayerLost
 * and SnowmanDead are final, because SetFaceState ignores every request once either is set.
 */
using UnityEngine;

public class SnowmanFaceManager : MonoBehaviour
{
	public enum SnowmanStates
	{
		DefaultAngry,
		PlayerLost,
		SnowmanHit,
		SnowmanDead
	}
	
	public Renderer snowmanFaceRenderer;
	public AudioClip playerLostSound;
	public AudioClip snowmanHitSound;
	public AudioClip snowmanDeadSound;
	private SnowmanStates mFaceState;
	public float faceTimer;
	
	public SnowmanStates FaceState {get {return mFaceState;} }
	
	private void Update ()
	{
		// This runs every frame after a loss, but repeats are ignored because PlayerLost is final.
		if (GameManager.Instance.GameEnded && !GameManager.Instance.HaveWon)
		{
			SetFaceState(SnowmanStates.PlayerLost);
		}
		if (mFaceState != SnowmanStates.SnowmanDead)
		{
			faceTimer += Time.deltaTime;
			// faceTimer resets only on an accepted state change, so a hit face reverts to angry
			// two seconds after it was set.
			if (faceTimer > 2f)
			{
				SetFaceState(SnowmanStates.DefaultAngry);
			}
		}
	}
	
	public void SetFaceState (SnowmanStates state)
	{
		if (mFaceState == state || mFaceState == SnowmanStates.PlayerLost || mFaceState == SnowmanStates.SnowmanDead)
		{
			return;
		}
		faceTimer = 0;
		switch (state)
		{
		case SnowmanStates.DefaultAngry:
			mFaceState = SnowmanStates.DefaultAngry;
			// Renderer.materials returns this renderer's own material instances, so only this
			// snowman's face changes.
			snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(-0.5f,0f);
			break;
		case SnowmanStates.PlayerLost:
			if (playerLostSound != null)
			{
				AudioSource.PlayClipAtPoint(playerLostSound, transform.position);
			}
			mFaceState = SnowmanStates.PlayerLost;
			snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(0f,0f);
			break;
		case SnowmanStates.SnowmanHit:
			if (snowmanHitSound != null)
			{
				AudioSource.PlayClipAtPoint(snowmanHitSound, transform.position);
			}
			mFaceState = SnowmanStates.SnowmanHit;
			snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(-0.5f,-0.5f);
			break;
		case SnowmanStates.SnowmanDead:
			if (snowmanDeadSound != null)
			{
				AudioSource.PlayClipAtPoint(snowmanDeadSound, transform.position);
			}
			mFaceState = SnowmanStates.SnowmanDead;
			snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(0f,-0.5f);
			break;
		}
	}
}
