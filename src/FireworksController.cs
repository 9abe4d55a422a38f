/*
 * Plays the attached audio at the effects volume on start, then spawns a flipped fireworks prefab
 * at random intervals between minDelay and maxDelay and destroys each one eight seconds later.
 */
using UnityEngine;

public class FireworksController : MonoBehaviour {
    public GameObject fireworksPrefab;
    public float minDelay;
    public float maxDelay;
    
    float timer;
    
    void Start(){
        GetComponent<AudioSource>().volume = VolumeManager.effectsVolume;
        GetComponent<AudioSource>().Play();
    }
    
    void Update(){
	    timer -= Time.deltaTime;
	    
	    // timer starts at 0, so the first burst fires on the first frame.
	    if(timer <= 0){
		    timer = Random.Range(minDelay,maxDelay);
		    GameObject newFireworks = Instantiate(fireworksPrefab,transform.position,Quaternion.Euler(0,180,180)) as GameObject;
	        Destroy(newFireworks,8);
	    }
    }
}
