using UnityEngine;

public class ThowAnimation : MonoBehaviour {

    public SpriteAnimation spriteAni;

    public GameObject throwObjParticle;

    void FixedUpdate()
    {
        if (spriteAni._index == 1)
        {
            GameObject temp = GameObject.Instantiate(throwObjParticle);
            Destroy(temp, 3);
        }
    }
}
