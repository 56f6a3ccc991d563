/*
 * Rolls a stone along x at a set speed, leaving y to physics. A physdisablestone trigger stops it,
 * clears UIInGame.InStone so another may spawn, and destroys it 3 s later.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
    private Rigidbody ObjectRigid;

    public float speed;

    private void Start()
    {
        ObjectRigid = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        ObjectRigid.velocity = new Vector3(speed, ObjectRigid.velocity.y, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "physdisablestone")
        {
            speed = 0;
            UIInGame.InStone = false;
            Destroy(gameObject,3f);
        }
    }
}
