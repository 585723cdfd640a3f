using UnityEngine;

/// <summary>
/// This script plays foot step audio clips during the intro scene while the
/// object is inside an audio trigger.  It uses a random pitch within a range
/// to make it less monotonous to listen to.
/// </summary>
public class IntroAudio : MonoBehaviour 
{
    /// <summary>
    /// Needs at least one clip. An empty array makes FootStep throw while the source is enabled.
    /// </summary>
    public AudioClip[] footsteps = null;

    // Some min and max ranges to use within the script
    int rand;
    float randVol;
    float randPitch;
    public float footVol = 1.0f;
    public float randPitchRange = 0.3f;

    void OnTriggerEnter(Collider other)
    {
        // Entering any collider tagged AudioTrigger turns the source on. Leaving one turns it off.
        // FootStep checks this as its gate.
        if (other.gameObject.tag == "AudioTrigger")
        {
            audio.enabled = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "AudioTrigger")
        {
            audio.enabled = false;
        }
    }

    /// <summary>
    /// Plays a foot step clip with a slightly randomized pitch
    /// while the audio source is enabled
    /// </summary>
    public void FootStep()
    {       
        if( audio.enabled )
        {
            randPitch = Random.Range(-randPitchRange, randPitchRange); 
            // Pitch is 1 + r² + 0.5r. With range 0.3, r = 0.3 gives 1.24 and r = -0.3 gives 0.94,
            // so most variation is upward.
            audio.pitch = 1.0f + (Mathf.Pow(randPitch, 2) + 0.5f * randPitch);

            // The int overload excludes the maximum, so the index stays inside the array.
            rand = Random.Range(0, footsteps.Length);
            audio.PlayOneShot (footsteps[rand], footVol);
        }
    }
}
