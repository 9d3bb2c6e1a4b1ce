/*
 * Retry shows the loading screen and reloads the scene named by Manager.levelName asynchronously,
 * filling the progress bar each frame until the load is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Continue : MonoBehaviour {
    public GameObject loadingScreen;

    public Image progressBarProgress;

    void Start() {
       
    }

    public void Retry() {
        // Retrying resets the weapon to the default stick, at level 1, before the reload.
        Statisctic.weapon = (int)Statisctic.Weapon.DefaultStick;
        Statisctic.weaponLevel = 1;
        loadingScreen.SetActive(true);
        StartCoroutine(AsyncLoad(Manager.levelName));
    }

    IEnumerator AsyncLoad(string _levelName){
        AsyncOperation operation = SceneManager.LoadSceneAsync(_levelName);
        float progress;
        while (!operation.isDone) {
            // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
            // maps it to 0–1; a progress of 0.45 fills half the bar.
            progress = operation.progress / .9f;
            progressBarProgress.fillAmount = progress;

            yield return null;
        }
    }
}
