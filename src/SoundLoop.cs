using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays clips one after another and restarts forever, each for its clipLength seconds.
/// </summary>
public class SoundLoop : MonoBehaviour
{
    public AudioClip[] clips;   //clips to combineinto an infinitely looping clip
    /// <summary>
    /// Must have at least as many entries as clips, or indexing throws partway through the first
    /// cycle.
    /// </summary>
    public float[] clipLength;  //When a clip's period of attack would end
    AudioSource sound;

    // Start is called before the first frame update
    void Start()
    {
        sound = GetComponent<AudioSource>();

        //Overall function does loopLogic
        StartCoroutine(LoopSound());
    }

    //This works, but it's just about the only solution that does. Everything else deemed sounds elements spelled the music out poorly.
    IEnumerator LoopSound()
    {
        //Forever:
        while(true)
        {
            //Restart when done with cycle
            int clipIndex = 0;
            foreach (AudioClip clip in clips)
            {
                //Set sound to clip
                sound.clip = clip;

                //This particular music had more instruments at indexes 2 and 3 (have less heavyweight instruments play too, make it more exciting, but not deafening!)
                if (clipIndex == 3 || clipIndex == 2)
                {
                    // Clips at indexes 2 and 3 play at 1.5 pitch, which shortens them, so their
                    // clipLength must allow for that.
                    sound.pitch = 1.5f;
                }
                else
                {
                    sound.pitch = 1;
                }

                sound.Play();   //play sound

                //Stay on the sound for the inputted amount of time
                yield return new WaitForSeconds(clipLength[clipIndex]);
                clipIndex++;
            }
        }
    }
}
