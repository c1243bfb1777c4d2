/*
 * Runs one round as a chain of coroutines that GameLoop awaits in turn. First comes a five-second
 * start with the virtual camera following the bullseye, then a 90-second countdown on timerText.
 * Last comes a result check and a return to the menu scene five seconds later. The result depends
 * on rabbit characters in playergameobjects. Start creates that list empty, so only objects added
 * after Start are counted.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public TMP_Text timerText;
    private float roundTime = 90f;
    public TMP_Text WhichPlayerWin;
    public GameObject TargetBullsEye;
    public CharacterControl player1;
    private float timer;
    public int team1point;
    public float team1dis;
    public CinemachineVirtualCamera CVC;
    public List<GameObject> playergameobjects;
    public CharacterSwitchButton[] CSB;
    // Start is called before the first frame update
    void Start()
    {
        CSB = FindObjectsOfType<CharacterSwitchButton>();
        playergameobjects = new List<GameObject>();
        WhichPlayerWin.gameObject.SetActive(false);
        StartCoroutine(GameLoop());
    }

    private IEnumerator GameLoop()
    {
        yield return StartCoroutine(GameStartPhase());
        yield return StartCoroutine(GameplayPhase());
        yield return StartCoroutine(RoundEndPhase());
    }

    private IEnumerator GameStartPhase()
    {
        Debug.Log("RoundStartPhase");
        CVC.Follow = TargetBullsEye.transform;
        yield return new WaitForSeconds(5);

    }

    private IEnumerator GameplayPhase()
    {
        Debug.Log("GameplayPhase");
        // The timer counts down by frame time. The text rounds it, so with 0.4 seconds left it
        // already shows 0 while the loop still runs.
        timer = roundTime;
        WhichPlayerWin.gameObject.SetActive(false);
        timerText.gameObject.SetActive(true);  // Show timerText during gameplay
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            timerText.text = "Time Left: " + Mathf.RoundToInt(timer).ToString();
            yield return null;
        }

        timerText.gameObject.SetActive(false);  // Hide timerText at the end of gameplay
    }

    private IEnumerator RoundEndPhase()
    {
        bool playerWins = false;

        // 检查每个玩家是否在目标场中心2米以外。
        foreach (var playerObj in playergameobjects)
        {
            Character character = playerObj.GetComponent<Character>();
            // Only Char_Rabbit components are measured, so other characters never affect the
            // result. An empty list, or one with no rabbit, ends in "You failed!".
            if (character is Char_Rabbit rabbit)
            {
                float distance = Vector3.Distance(rabbit.transform.position, TargetBullsEye.transform.position);
                if (distance > 2f)
                {
                    playerWins = true; // 如果任何一个玩家超过2米，玩家胜利。
                    break;
                }
            }
        }

        if (playerWins)
        {
            WhichPlayerWin.gameObject.SetActive(true);
            WhichPlayerWin.text = "You Win!";
        }
        else
        {
            WhichPlayerWin.gameObject.SetActive(true);
            WhichPlayerWin.text = "You failed!";
        }

        // Started without being awaited, so RoundEndPhase and GameLoop end at once while the
        // five-second wait runs on this component.
        StartCoroutine(ReturnToMenu());
        yield return null;
    }

    private IEnumerator ReturnToMenu()
    {
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene("MenuScene");
    }
}
