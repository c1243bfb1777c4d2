/*
 * Loads the scene named MenuScene when OnBackButtonPressed is called.
 */
using UnityEngine;


using UnityEngine.SceneManagement;

public class UIButton : MonoBehaviour
{
    public void OnBackButtonPressed()
    {
        SceneManager.LoadScene("MenuScene");
    }
}
