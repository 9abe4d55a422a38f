/*
 * Spawns one puck at Start and another on each SpawnPuck call. Each puck is linked back to this
 * spawner and added to the generator's pucks list, which the generator and the pucks use to remove
 * them later.
 */
using UnityEngine;

public class TargetPractice_PuckSpawner : MonoBehaviour {

    public int pucksDestroyed = 0;
    public int pucksLeft = 10;
    public GameObject puckPrefab;

    public TextMesh pucksRemainingText;


    // Use this for initialization
    void Start () {
        SpawnPuck();
    }

	
    public void SpawnPuck() {
        GameObject instantiatedGO = GameObject.Instantiate(puckPrefab, transform.position, Quaternion.identity) as GameObject;
        // The barrier reaches this spawner through the puck to spawn the next one.
        instantiatedGO.GetComponent <TargetPractice_Puck>().puckSpawner = this;
        Globals.gameManager.targetPracticeGenerator.pucks.Add(instantiatedGO.GetComponent<TargetPractice_Puck>());

    }


}
