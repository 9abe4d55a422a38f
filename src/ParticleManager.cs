/*
 * Holds the particle prefabs that other components instantiate, such as the boost, shoot and
 * thrust effects ReplayManager spawns during a replay. It has no behaviour of its own.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour 
{
    public GameObject checkParticlesPrefabBlue, checkParticlesPrefabRed;
    public GameObject activateBoostParticlePrefab;
    public GameObject thrustParticlePrefab;
    public GameObject respawnParticlePrefabBlue, respawnParticlePrefabRed;
    public GameObject fireworksParticlePrefabBlue, fireworksParticlePrefabRed;
    public GameObject shootParticlesPrefab;
    public GameObject forcefieldParticlesPrefab;
    public GameObject[] fireworksParticlesPrefabs;
    public GameObject[] checkParticlesPrefabs;
    public GameObject[] respawnParticlesPrefabs;
}
