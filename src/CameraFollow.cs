/*
 * Locks this object's x and y to the Player-tagged object every LateUpdate while keeping its own
 * z, and on Start removes all but one of the AudioListeners found during Awake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Transform player;
    private Vector3 tempPos;
    private AudioListener[] aL;

    private void Awake()
    {
        aL = GameObject.FindObjectsOfType<AudioListener>();
    }

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        for(int i = 0; i < aL.Length; ++i)
        {
            if(i != 0)
            {
                // Index 0 is skipped, so the first listener in the array survives.
                DestroyImmediate(aL[i]);
            }
        }
    }

    private void LateUpdate()
    {
        if(player)
        {
            tempPos = transform.position;

            tempPos.x = player.position.x;
            tempPos.y = player.position.y;

            transform.position = tempPos;
        }
    }

}
