/*
 * Shows the assigned splash object for 3.5 seconds each time Fire1 is pressed while no splash is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Big_Splash : MonoBehaviour {
    public GameObject BigSplash;
    float splashFlag;
    void Start () {
        BigSplash.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Fire1") && splashFlag == 0) {
            StartCoroutine("TriggerSplash");
        }
	}

    IEnumerator TriggerSplash() {
        // Set before the wait, so Fire1 presses during the splash are ignored.
        splashFlag = 1;
        BigSplash.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        BigSplash.SetActive(false);
        splashFlag = 0;
    }
}
