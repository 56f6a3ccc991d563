/*
 * Destroys this map chunk once the object named Player is more than 30 units ahead of it on x.
 */
using UnityEngine;

public class DeleteMap : MonoBehaviour
{
    private Transform Player;

    void Start()
    {
        Player = GameObject.Find("Player").transform;
    }

  
    void Update()
    {
        if(Player.position.x > transform.position.x+30)
        {
            Destroy(gameObject);
        }
    }
}
