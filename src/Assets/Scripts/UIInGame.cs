/*
 * Runs one level's HUD and end windows. Each frame score becomes the player's x and drives the
 * progress bar and the death and win labels. Reaching PlayerData.scoreToNextlevel stops the player
 * and saves the advanced counters once, and the buttons reload, leave or pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIInGame : MonoBehaviour
{
    public Text Current_Level_Text;
    public Text coins;
    public Image ProgressLevel;
    public string sceneName;
    public static float score;
    public static int coinsCurrent;
    public Transform Player;
    public GameObject SuccessWindow;
    /// <summary>
    /// 1-based map number that indexes PlayerData arrays as idmap - 1, while mapItem uses 0-based
    /// ids.
    /// </summary>
    public int idmap;

    public static bool win;
    public static bool InStone;

    public GameObject PauseWindow;

    public Text WTopText;
    public Text WScoreText;
    public Text WCoinsText;
    public Text WcoinsCurrentText;

    public Text DScoreText;
    public Text DCoinsText;
    public Text DcoinsCurrentText;

    void Start()
    {
        // Statics outlive the scene, so they are reset here, and time is restored in case the last
        // scene was left paused.
        Time.timeScale = 1;
        InStone = false;
        score = 0;
        coinsCurrent = 0;

        Current_Level_Text.text = "Level "+(PlayerData.levelInMap[idmap-1] + 1) + " / 5";


        WTopText.text = "Level " + (PlayerData.levelInMap[idmap-1] + 1) + " Complete !";
        win = false;
    }

    void Update()
    {
        // Uses the previous frame's score, since score is updated below; 45 of 90 fills half the
        // bar.
        ProgressLevel.fillAmount = score / PlayerData.scoreToNextlevel;


        score = Player.position.x;
        coins.text = PlayerData.coins + "";

        DScoreText.text = score.ToString("f0");
        DCoinsText.text = PlayerData.coins + "";
        DcoinsCurrentText.text = "+" + UIInGame.coinsCurrent;

        WScoreText.text = score.ToString("f0");
        WCoinsText.text = PlayerData.coins + "";
        WcoinsCurrentText.text = "+" + UIInGame.coinsCurrent;




        // win makes this run once, and it also keeps Player from starting its death sequence.
        if (score >= PlayerData.scoreToNextlevel& !win)
        {
            Player.GetComponent<Player>().speed = 0;
            SuccessWindow.SetActive(true);
            PlayerData.level++;
            PlayerData.levelInMap[idmap - 1]++;
            PlayerPrefs.SetInt("levelInMap"+(idmap-1), PlayerData.levelInMap[idmap - 1]);
            PlayerPrefs.SetInt("level", PlayerData.level);

            win = true;
        }


        


    }


    public void Reload_Btn()
    {
        SceneManager.LoadScene(sceneName);
    }

    public void Menu_btn()
    {
        SceneManager.LoadScene("Menu");
    }

    public void NextMap()
    {
      
        // Five finished levels end the map and return to the menu; otherwise the same scene
        // replays at the next level.
        if(PlayerData.levelInMap[idmap-1] >= 5)
        {
            SceneManager.LoadScene("Menu");

        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }

        // PlayerData survives the load, so its Update re-reads the threshold for the new level.
        PlayerData.checkScore = true;
      
    }


    public void ContinueButton()
    {
        Time.timeScale = 1;
        PauseWindow.SetActive(false);
    }

    public void PauseButton()
    {
        // timeScale 0 halts physics steps and scaled timers, while Update still runs.
        Time.timeScale = 0;
        PauseWindow.SetActive(true);
    }
}
