/*
 * Runs the steps of an intro sequence, each through its own public method. The steps hide or show
 * the snowman, change its face by shifting a texture offset, cross-fade animations on two
 * characters, play one-shot sounds, spawn a particle effect and load the main menu. None of the
 * methods calls another except through renderSnowman, so whatever invokes them sets the order.
 * Start hides the snowman and picks the tap-prompt sprite from the platform.
 */
using UnityEngine;

public class IntroCutscene : MonoBehaviour {
	public GameObject snowman;
	public GameObject sparty;
	public GameObject sparty2;
	public Transform slingShot;
	public Transform particleEffect;
	public Renderer snowmanFaceRenderer;
	public AudioClip snowmanGrumpySound;
	public AudioClip snowmanLaughSound;
	public AudioClip buildSound;
	public AudioClip plantSound;
	public Renderer[] renderers;
	public SpriteRenderer tapRend;
	public Sprite tapPc;
	public Sprite tapMobile;

	private void Start(){
		renderSnowman(false);
		if(!Application.isMobilePlatform){
			tapRend.sprite = tapPc;
		}else{
			tapRend.sprite = tapMobile;
		}
	}

	public void poof(){
		Vector3 poofPos = snowman.transform.position;
		// The spawn point keeps the snowman's x and y but has z forced to -10, whatever depth the
		// snowman is at.
		poofPos.z = -10;
		Instantiate(particleEffect,poofPos,snowman.transform.rotation);
	}

	public void snowmanAppear(){
		renderSnowman(true);
	}

	public void renderSnowman(bool mode){
		// The renderers field is replaced on every call with the snowman's child renderers, so
		// anything assigned to it in the inspector is discarded.
		renderers = snowman.GetComponentsInChildren<Renderer>();
		foreach ( Renderer r in renderers ) {
			r.enabled = mode;
		}
	}

	public void snowmanGrumpy(){
		AudioSource.PlayClipAtPoint(snowmanGrumpySound,transform.position,1);
		// Reading materials gives this renderer its own material instances, so only this face
		// changes. These methods use three offsets on the face texture: (-.5,0), (0,0) and
		// (-.5,.5).
		snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(-.5f,0);
	}

	public void snowmanLaugh(){
		AudioSource.PlayClipAtPoint(snowmanLaughSound,transform.position,1);
		snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(0,0);
	}

	public void snowmanLaugh2(){
		snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(0,0);
	}

	public void snowmanNormal(){
		snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(-.5f,0);
	}

	public void snowmanWorried(){
		snowmanFaceRenderer.materials[0].mainTextureOffset = new Vector2(-.5f,.5f);
	}

	public void spartyWalkIn(){
		sparty.animation.CrossFade("walk-in_Editable");
	}

	public void spartyIdle(){
		sparty.animation.CrossFade("walk-in-suprised_Editable");
	}

	public void spartyReaction(){
		sparty.animation.CrossFade("reaction");
	}

	public void spartyWalkOut(){
		// The character is turned 180 degrees about y before the walk-out clip, which fades in
		// over 0.2 seconds instead of the default.
		sparty.transform.Rotate(0,180,0);
		sparty.animation.CrossFade("walk-out_Editable",0.2f);
	}

	public void sparty2Plant(){
		sparty2.animation.CrossFade("plant_Edited");
	}

	public void showSlingShot(){
		slingShot.gameObject.SetActiveRecursively(true);
	}

	public void buildSlingshot(){
		AudioSource.PlayClipAtPoint(buildSound,transform.position,.5f);
	}

	public void plantSlingShot(){
		AudioSource.PlayClipAtPoint(plantSound,transform.position,.5f);
	}

	public void endScene(){
		Application.LoadLevel("Main_Menu");
	}

}
