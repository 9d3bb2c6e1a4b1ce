/*
 * Starts a new game over two frames. The first Update after StartNewGame shows the loading screen,
 * and the next one loads Level_Forest, so the loading screen is drawn before the blocking scene
 * load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonStartGame : MonoBehaviour
{
    public GameObject loadingScreen;
    private bool isLoadingScreenSet;
    private bool needChangeLevel;

    public void StartNewGame()
    {
        needChangeLevel = true;
    }

    private void Update()
    {
        if (needChangeLevel)
        {
            if (isLoadingScreenSet)
            {
                SceneManager.LoadScene("Level_Forest");
            }
            else
            {
                loadingScreen.SetActive(true);
                isLoadingScreenSet = true;
            }
        }
    }
}
