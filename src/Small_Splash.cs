/*
 * Shows the assigned small splash for 2.1 seconds on a Fire2 press, ignoring presses while one is
 * already showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Small_Splash : MonoBehaviour {
    public GameObject SmallSplash;
    float splashFlag;
	// Use this for initialization
	void Start () {
        SmallSplash.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Fire2") && splashFlag == 0 ) {
            StartCoroutine("TriggerSplash");
        }
	}

    IEnumerator TriggerSplash() {
        // The coroutine runs up to its first yield inside StartCoroutine, so the flag is set
        // before the next Update and only one splash runs at a time.
        splashFlag = 1;
        SmallSplash.SetActive(true);
        yield return new WaitForSeconds(2.1f);
        SmallSplash.SetActive(false);
        splashFlag = 0;
    }
}
