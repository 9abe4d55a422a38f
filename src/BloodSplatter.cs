/*
 * Initialize spawns seven splatter pieces as children, each with a random texture, rotation and
 * speed. Update first runs a short burst in which the pieces move outward and grow. It then fades
 * their color to transparent over 30 seconds and finally destroys the pieces and this object.
 * Initialize must run before Update reaches the piece lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodSplatter : MonoBehaviour {

	public Texture2D[] splatterTextures;
	public GameObject splatterPrefab;
	public List<GameObject> splatterObjects;
	public List<float> splatterSpeeds;
	public Color bloodColor;
	float splatterTimer = 1;
	float fadeTimer = 30;
	
	public void Initialize(){
		splatterObjects = new List<GameObject>();
		// Each piece sits 0.45 ± 0.1 units along z from this object, with a random spin around z.
		for(int i = 0; i < 7; i ++){
			GameObject split = (GameObject)Instantiate(splatterPrefab, transform.position+Vector3.forward*(0.45f+Random.Range(-0.1f, 0.1f)), Quaternion.Euler(0, 0, Random.Range(0, 360)));
			split.GetComponent<Renderer>().material.mainTexture = splatterTextures[Random.Range(0, splatterTextures.Length)];
			split.GetComponent<Renderer>().material.color = bloodColor;
			split.transform.parent = transform;
			splatterObjects.Add(split);
			splatterSpeeds.Add(Random.Range(0.5f, 1f));
		}
	}
	
	void Update () {
		if(splatterTimer > 0){
			for(int i = 0; i < splatterObjects.Count; i ++){
				splatterObjects[i].transform.Translate(Vector3.up*Map.map(splatterTimer, 1, 0, 20, 0)*Time.deltaTime*splatterSpeeds[i], Space.Self);
				splatterObjects[i].transform.localScale = Vector3.one*Map.map(splatterTimer, 1, 0, 0, 1);
			}
			// The timer falls by 15 per second, so the burst lasts about 1/15 of a second (roughly
			// 0.067 seconds).
			splatterTimer = Mathf.Clamp(splatterTimer - Time.deltaTime*15, 0, Mathf.Infinity);
		}
		if(fadeTimer > 0){
			fadeTimer -= Time.deltaTime;
			for(int i = 0; i < splatterObjects.Count; i ++){
				// The alpha scales with `fadeTimer / 30`. At `fadeTimer` 15, a piece shows half of
				// `bloodColor`'s alpha.
				splatterObjects[i].GetComponent<Renderer>().material.color = Color.Lerp(new Color(bloodColor.r, bloodColor.g, bloodColor.b, 0), bloodColor, fadeTimer/30);
			}
		}else{
			for(int i = 0; i < splatterObjects.Count; i ++){
				Destroy(splatterObjects[i]);
			}
			Destroy(this.gameObject);
		}
	}
}
