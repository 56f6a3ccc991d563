/*
 * When the player enters and no stone is active, flags one and spawns a Stone copy 6 units behind
 * at height 30.
 */
using UnityEngine;

public class StoneWrapper : MonoBehaviour
{
    public Rigidbody Stone;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag =="Player")
        {
            if (!UIInGame.InStone)
            {
                UIInGame.InStone = true;

                // Set on the source before Instantiate, so the copy starts non-kinematic at speed
                // 5.
                Stone.isKinematic = false;
                Stone.GetComponent<Stone>().speed = 5;

                Instantiate(Stone, new Vector3(other.transform.position.x-6, 30, 0), Quaternion.identity);
            }
           
        }
    }
}
