/*
 * Shows only on first launch, holding the player with Player.stoper = 0 until gotit destroys it
 * and restores 1; later launches destroy it in Start.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private void Start()
    {
        if (PlayerPrefs.HasKey("tutor"))
        {
            Destroy(gameObject);
        }
        else
        {
            PlayerPrefs.SetInt("tutor", 1);
            Player.stoper = 0;

        }
    }

    public void gotit()
    {
        Destroy(gameObject);
        Player.stoper = 1;
    }
}
