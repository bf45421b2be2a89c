/*
 * Spawns a throw particle, destroyed after 3 seconds, each time the sprite animation enters frame
 * 1; lastIndex stops repeats.
 */
using UnityEngine;

public class ThowAnimation : MonoBehaviour {

    public SpriteAnimation spriteAni;

    public GameObject throwObjParticle;

    int lastIndex;

    void FixedUpdate()
    {
        if (spriteAni._index == 1 && lastIndex != 1)
        {
            GameObject temp = GameObject.Instantiate(throwObjParticle);
            Destroy(temp, 3);
        }
        lastIndex = spriteAni._index;
    }
}
