/*
 * Sets one menu map entry's level label and lock state from PlayerData, and lets the player buy
 * the unlock for unlockPrice coins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class mapItem : MonoBehaviour
{
    public Text Level;
    public int unlockPrice = 200;

    public GameObject Lock;
    public int idMap;


    void Start()
    {
        if(PlayerData.levelInMap[idMap]>0)
        {
            // Compares the overall level with this map's 5-level block; idMap 1 and level 12 give
            // 7, shown as 5/5.
            if(PlayerData.level-idMap*5<5)
            {
                Level.text = "Level " + PlayerData.levelInMap[idMap] + "/5";
            }
            else
            {
                Level.text = "Level " + 5 + "/5";
            }
        }
        else
        {
            Level.text = "Level 0/5";
        }

        if(idMap > 0)
        {
            // Map 0 is always open; other maps open when the previous map has 5 levels or was
            // bought.
            if (PlayerData.levelInMap[idMap -1] >= 5 || PlayerData.UnlockMaps[idMap] == 1)
            {
                Lock.SetActive(false);

            }
        }
        else
        {
            Lock.SetActive(false);
        }
    }


    public void OpenMap()
    {
        if(PlayerData.coins>= unlockPrice)
        {
            PlayerPrefs.SetInt("mapid"+idMap, 1);
            PlayerData.UnlockMaps[idMap] = 1;
            Lock.SetActive(false);
            Menu.checkUnlock = true;

            // The unlock is saved, but the coin deduction is not written to PlayerPrefs here.
            PlayerData.coins -= unlockPrice;
        }
    }

}
