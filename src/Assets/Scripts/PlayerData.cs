/*
 * Holds progress in static fields loaded from PlayerPrefs in Awake and kept across scenes by
 * DontDestroyOnLoad. scoreToNextlevel is LevelScores at the overall level, re-read in Update when
 * checkScore is raised.
 */
using UnityEngine;


public class PlayerData : MonoBehaviour
{
    public static int level;
    public static int coins;
    public static int[] UnlockMaps = new int[3];
    public static int[] levelInMap = new int[3];



    public float[] LevelScores;
    public static float scoreToNextlevel;
    public static bool checkScore;


    private void Awake()
    {
        level = PlayerPrefs.GetInt("level");
        coins = PlayerPrefs.GetInt("coins");

        scoreToNextlevel = LevelScores[level];

        DontDestroyOnLoad(gameObject);



        for(int i = 0;i<3;i++)
        {
            UnlockMaps[i] = PlayerPrefs.GetInt("mapid" + i);
            levelInMap[i] = PlayerPrefs.GetInt("levelInMap" + i);
        }
    }



    void Update()
    {

        // Debug keys: Tab deletes every saved key, and A adds 100 coins in memory without saving
        // them.
        if(Input.GetKeyDown(KeyCode.Tab))
        {
            PlayerPrefs.DeleteAll();
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            coins += 100;
        }


        if(checkScore)
        {
            scoreToNextlevel = LevelScores[level];
            checkScore = false;
        }
    }
}
