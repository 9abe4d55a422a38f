/*
 * Gives the ball fire particles only when its account name equals one fixed string. The particles
 * emit while the ball is alive and not fallen, and stop otherwise.
 */
using UnityEngine;

public class BallFire : MonoBehaviour {

    public GameObject fireParticlesPrefab;
    private GameObject fireParticlesInstance;

    private bool onFire;

    void Start()
    {

        // The name is checked once here; a later rename has no effect.
        onFire = (GetComponent<BallData>().playerData.account.name == "FLAME RUNNER");

        if (!onFire)
            return;

        fireParticlesInstance = Instantiate(fireParticlesPrefab, transform.position, Quaternion.Euler(180, 0, 0)) as GameObject;
        // Parented to the ball, so the particles follow it.
        fireParticlesInstance.transform.parent = this.transform;

    }

    public void SetParticlesActive(bool active)
    {

        if (!onFire)
            return; 

        fireParticlesInstance.GetComponent<ParticleSystem>().enableEmission = active;

        // Emission is switched on the root system and on each direct child, not on deeper
        // descendants.
        for (int i = 0; i < fireParticlesInstance.transform.childCount; i++)
        {
            fireParticlesInstance.transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = active;
        }

    }

    void Update()
    {

        if (!onFire)
            return;

        // During replays emission stays as it was last set.
        if (Globals.gameManager.replayManager.replaying)
            return;

        if (GetComponent<BallData>().alive == true && GetComponent<BallData>().fallen == false)
        {
            SetParticlesActive(true);
        }
        else
        {
            SetParticlesActive(false);
        }

    }

}
