/*
 * Sets this object's renderer material from the global nighttime option. At start, it makes this
 * object's colliders ignore the camera collider and moves some of them onto layer 17 by object
 * name.
 */
using UnityEngine;

[System.Serializable]
public class swapMatNight : MonoBehaviour
{
    public Material day;
    public Material night;

    public void Start() 
    {
        swap();

        if (collider)
        {
            Physics.IgnoreCollision(collider, GameManager.gTimer.camCollider);
            if (name == "Crate")
                gameObject.layer = 17;
        }
        
        foreach (Collider c in GetComponentsInChildren(typeof(Collider))) 
        {
            Physics.IgnoreCollision(c, GameManager.gTimer.camCollider);
            // The name checked is this object's own, so a "Cone" moves every collider in its
            // hierarchy to layer 17.
            if (name == "Cone")
            {
                c.gameObject.layer = 17;
            }
        }
    }

    public void swap() 
    {
        // Any value other than 1, including unexpected ones, gives the day material.
        switch (GameManager.opt_nighttime) 
        {
            case 0:
                renderer.material = day;
                break;
            
            case 1: 
                renderer.material = night;
                break;
        
            default: 
                renderer.material = day;
                break;
        }
    }
}
