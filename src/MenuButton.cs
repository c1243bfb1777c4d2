/*
 * Main-menu button handlers: they load the game scene by name, quit, and toggle the story video
 * object. Each time the video is shown it restarts from the beginning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class MenuButton : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    /// <summary>
    /// The object whose active state decides show or hide, separate from the VideoPlayer component
    /// above.
    /// </summary>
    public GameObject videoplayer;
    public void OnPlayButtonPressed()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void OnExitPressed()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }

    public void OnStoryButtonPressed()
    {
        if (videoplayer.activeSelf)
        {
            videoplayer.SetActive(false);

        }
        else
        {
            videoplayer.SetActive(true);
            videoPlayer.time = 0;
            videoPlayer.Play();
        }
    }
}
