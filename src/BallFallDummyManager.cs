/*
 * Spawns and tracks dummy objects rebuilt from snapshots. CreateDummy places a prefab copy at the
 * snapshot's pose and velocity and hands it the player's team color, name, symbol and AI flag.
 * Every frame, Update destroys and drops any dummy marked dead.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallFallDummyManager : MonoBehaviour
{
	public List<BallFallDummy> dummies;
	public GameObject dummyPrefab;
	
	public void ClearAllDummies(){
	
		for(int i=0;i<dummies.Count;i++){
			Destroy(dummies[i].gameObject);
		}
		
		dummies = new List<BallFallDummy>();		
	}

	public void CreateDummy(BallFallDummySnapshot snapshot){
	
		GameObject dummy;
		
		dummy = Instantiate(dummyPrefab, snapshot.position, snapshot.rotation) as GameObject;

		dummy.GetComponent<Rigidbody2D>().velocity = snapshot.velocity;
				
		dummy.GetComponent<BallFallDummy>().Initialize((int)snapshot.ballData.playerData.teamColor, snapshot.ballData.playerData.account.name, snapshot.ballData.playerData.account.symbol, snapshot.ballData.playerData.AI);
		
		dummies.Add(dummy.GetComponent<BallFallDummy>());
	}
	
	public void PruneDummies(){
	
		// Walking backwards keeps RemoveAt from shifting an unvisited entry into the current
		// index.
		for(int i=dummies.Count-1;i>=0;i--){
		
			if(dummies[i].dead){
				Destroy(dummies[i].gameObject);
				dummies.RemoveAt(i);
			}
			
		}
	}
	
	void Update ()
	{
		PruneDummies();
	}
}
