/*
 * Follows the parent's position each frame at a fixed world offset, ignoring the parent's
 * rotation.
 */
using UnityEngine;

public class ToxicGlow : MonoBehaviour {
    Vector3 offset;
    
    void Start(){
        offset = new Vector3(0,-0.05f,0.16f);
    }
    
    void Update(){
        transform.position = transform.parent.position + offset;
    }
}
