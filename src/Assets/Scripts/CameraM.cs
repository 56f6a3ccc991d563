/*
 * Eases the camera toward the player each frame, covering deltaTime×8 of the gap.
 */
using UnityEngine;

public class CameraM : MonoBehaviour
{
    public Transform Player;
    void Update()
    {

        transform.position = Vector3.Lerp(transform.position, Player.position, Time.deltaTime * 8);
    }
}
