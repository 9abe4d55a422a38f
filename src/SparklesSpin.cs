/*
 * Pins the world rotation to a fixed flip every frame, overriding any rotation from a parent.
 */
using UnityEngine;

public class SparklesSpin : MonoBehaviour {
    void Update(){
        transform.rotation = Quaternion.Euler(0,180,180);
    }
}
