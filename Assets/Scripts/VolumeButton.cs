/*
 * Toggles global audio between full volume and silence through AudioListener.volume and shows the
 * matching on or off sprite. After each press the button is made non-interactable. Update then
 * starts a coroutine that re-enables it at the end of the frame, which blocks a second press in
 * the same frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VolumeButton : MonoBehaviour
{
    public Image img;
    public Button but;
    public Sprite onSprite;
    public Sprite offSprite;
    public bool muted;
    public bool disabled;
    
    void Start ()
    {
        // The muted state is read from the listener at startup, so the icon matches a volume set
        // earlier.
        if (AudioListener.volume == 0)
        {
            muted = true;
            img.sprite = offSprite;
            SpriteState tempState = but.spriteState;
            but.spriteState = tempState;
        }
    }
    
    void Update ()
    {
        if (!but.interactable)
        {
            // This starts a coroutine on every frame the button stays disabled, so several may
            // run, and each one only sets interactable back to true.
            StartCoroutine(InteractWait());
        }
    }
    
    private IEnumerator InteractWait ()
    {
        yield return new WaitForEndOfFrame();
        but.interactable = true;
    }
    
    public void PressVolume ()
    {
        if (AudioListener.volume == 0)
        {
            muted = false;
            img.sprite = onSprite;
            SpriteState tempState = but.spriteState;
            but.spriteState = tempState;
        }
        else
        {
            muted = true;
            img.sprite = offSprite;
            SpriteState tempState = but.spriteState;
            but.spriteState = tempState;
        }
        but.interactable = false;
        // Any nonzero volume counts as unmuted, so pressing at a volume of 0.3 mutes rather than
        // restoring 1.
        AudioListener.volume = muted ? 0 : 1;
    }
}
