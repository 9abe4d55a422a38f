using UnityEngine;

public class BallParticles : MonoBehaviour {
	public GameObject particlesParentObject;

	public GameObject[] checkParticlePrefabs;
	public ParticleSystem checkParticles;

	/// <summary>
	/// Spawns this ball's team-coloured check particles at the ball and keeps them under
	/// particlesParentObject.
	/// </summary>
	void Start () {
		// NOTE - for some dumb-ass reason, ParticleSystems spawn just fine when they're out of scope
		//        which causes a dumb bug where, depending on the team, someone's check particles will reside in the center of the map
		//        so I'm doing this the stupid way until I get better!
		GameObject go;
		// The prefab array is indexed by the teamColor enum value, so its order must match that
		// enum.
		go = Instantiate(
			checkParticlePrefabs[(int)GetComponent<BallData>().team.teamColor],
			transform.position,
			Quaternion.identity) as GameObject;

		// Set the right parent object so all our particles can be destroyed whendecide
		go.transform.parent = particlesParentObject.transform;

		checkParticles = go.GetComponent<ParticleSystem> ();
	}
}
