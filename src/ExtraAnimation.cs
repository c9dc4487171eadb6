/*
 * Shows the loader bar, and loads the scene index that GameManager holds as
 * MainMenuButtonSceneIndex.
 */
using UnityEngine;

public class ExtraAnimation : MonoBehaviour
{
    public GameObject LoaderBar;

    public void MainMenuExit()
    {
        LoaderBar.SetActive(true);
    }

    public void DelayLoadScene()
    {
        GameManager.Instance.LoadScene(GameManager.Instance.MainMenuButtonSceneIndex);
    }


}
