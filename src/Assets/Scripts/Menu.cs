/*
 * Shows the coin total, plays the unlock window's "in" trigger once each time the static
 * checkUnlock flag is raised, and loads scenes by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public Animator UnLockedWindow;
    public static bool checkUnlock;
    public Text coins;

    void Start()
    {
        // start1 is absent only before the first launch, so the window also plays on the first
        // run.
        if (!PlayerPrefs.HasKey("start1"))
        {
            checkUnlock = true;
        }


        PlayerPrefs.SetInt("start1", 1);
    }

    void Update()
    {
        coins.text = PlayerData.coins + "";

        if (checkUnlock)
        {
            UnLockedWindow.SetTrigger("in");
            checkUnlock = false;
        }
    }
    public void LoadScene(string SceneName)
    {
        SceneManager.LoadScene(SceneName);
    }
}
