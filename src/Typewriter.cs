/*
 * Types out this object's authored text one character per charDelay and lets Space jump to the
 * full text. Once done, Space loads the next scene. Objects named Title or TitleUnder only type
 * and ignore input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Typewriter : MonoBehaviour
{
    public float charDelay = 0.09f;
    private TMP_Text words;
    private string building;
    private bool spacePressed;
    private bool textDone;
    public GameObject skipText;
    public GameObject continueText;

    void Start()
    {
        words = GetComponent<TMP_Text>();
        building = words.text;
        words.text = "";

        StartCoroutine("PlayText");
    }

    private void Update()
    {
        if(transform.name != "Title" && transform.name != "TitleUnder"){
            //skip text
            if(Input.GetKeyDown(KeyCode.Space) && !textDone){
                spacePressed = true;
            }

            // textDone is set only at the coroutine's end, so the press that skips cannot also
            // load a scene that frame.
            if(Input.GetKeyDown(KeyCode.Space) && textDone){
                if(transform.name == "EndText")
                    SceneManager.LoadScene("Finale");
                else
                    SceneManager.LoadScene("Main");
            }
        }
    }

    IEnumerator PlayText(){
        
        foreach(char c in building)
        {
            words.text += c;
            // Checked after each appended character, so a skip lands up to charDelay after the
            // press.
            if(spacePressed){
                words.text = building;
                break;
            }

            // Text shorter than five characters never shows the skip hint.
            if(words.text.Length == 5 && skipText != null)
                skipText.SetActive(true);

            yield return new WaitForSeconds(charDelay);

        }

        if(skipText != null)
            skipText.SetActive(false);

        if(continueText != null)
            continueText.SetActive(true);

        textDone = true;
    }
}
