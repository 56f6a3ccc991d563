/*
 * Breaks tagged objects that this trigger touches: each kust, box or box-coin is destroyed and
 * replaced by its particle effect for 1.3 s.
 */
using UnityEngine;


public class Weapon : MonoBehaviour
{
    public GameObject ParticleKust;
    public GameObject ParticleBox;
    public GameObject ParticleBoxCoins;
    GameObject Clone;

    private void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "kust":
                {
                    Destroy(other.gameObject);

                    // The destroyed object's position is still readable because Destroy takes
                    // effect at the end of the frame.
                    Clone = Instantiate(ParticleKust, other.transform.position, Quaternion.identity);
                    Destroy(Clone, 1.3f);

                    break;
                }
            case "box":
                {
                    Destroy(other.gameObject);

                    Clone = Instantiate(ParticleBox, other.transform.position, Quaternion.identity);
                    Destroy(Clone, 1.3f);
                    break;
                }
            case "box-coin":
                {
                    Destroy(other.gameObject);

                    Clone = Instantiate(ParticleBoxCoins, other.transform.position, Quaternion.identity);
                    // A coin box adds 10 to the total and the run count; unlike Player's coin
                    // pickup, it does not write to PlayerPrefs.
                    PlayerData.coins += 10;
                    UIInGame.coinsCurrent += 10;
                    Destroy(Clone, 1.3f);
                    break;
                }

        }
    }
}
