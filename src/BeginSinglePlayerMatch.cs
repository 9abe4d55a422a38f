/*
 * Calls StartTargetPractice once, from Start, when the component begins running.
 */
using UnityEngine;

public class BeginSinglePlayerMatch : MonoBehaviour {
    void Start(){
        StartTargetPractice();
    }
    
    public void StartTargetPractice(){
    }
}
