/*
 * Whenever the player passes the newest chunk's x, spawns a random prefab 29 units further on,
 * turned 180 degrees about y, and makes it the newest.
 */
using System;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public Transform Player;
    public GameObject LastMap;
    public GameObject[] MapPrefab;
    void Update()
    {

        if(Player.position.x > LastMap.transform.position.x)
        {
            LastMap = Instantiate(MapPrefab[UnityEngine.Random.Range(0, MapPrefab.Length)], new Vector3(LastMap.transform.position.x+29, 0, 0), Quaternion.Euler(new Vector3(0, -180, 0)));
        }
    }
}
