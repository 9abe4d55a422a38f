/*
 * Scales an arrow to startingSize times currentSize, which grows back toward 1 at 4 per second
 * after another script shrinks it.
 */
using UnityEngine;

public class PlayerBox_ScrollArrow : MonoBehaviour {
    float scaleSpeed = 4f;
    
    public float currentSize = 0f;

    public Vector3 startingSize;

    void Start() {
        transform.localScale = startingSize * currentSize;
    }

    void Update() {
        currentSize = Mathf.MoveTowards(currentSize, 1f, Time.deltaTime * scaleSpeed);

        transform.localScale = startingSize * currentSize;
    }
}
