/*
 * Each frame, scores how much danger this ball is in from the Manhattan distances to every
 * opponent. Start picks the opponents once, as the members of whichever of the game manager's two
 * teams is not this ball's team.
 */
using UnityEngine;

public class BallDanger : MonoBehaviour
{

    public BallData[] opponents;

    public float currentDanger;
    
    public float ManhattanDistance(Vector3 pos1, Vector3 pos2)
    {

        return Mathf.Abs(pos1.x - pos2.x) + Mathf.Abs(pos1.y - pos2.y) + Mathf.Abs(pos1.z - pos2.z);

    }


    public void EvaluateDanger()
    {

        currentDanger = 0;

        for(int i = 0; i < opponents.Length; i++)
        {

            float dist = ManhattanDistance(opponents[i].transform.position, this.transform.position);
            // After the clamp each opponent adds between 0 and 1, so currentDanger stays between 0
            // and the number of opponents.
            dist = Map.map(dist, 1.5f, 8, 1, 0.1f);
            dist = Mathf.Clamp(dist, 0, 1);
            currentDanger += dist;

        }

    }


    void Start()
    {

        TeamData opponentTeam = Globals.gameManager.teams[0];

        if (this.GetComponent<BallData>().team == opponentTeam)
            opponentTeam = Globals.gameManager.teams[1];

        opponents = opponentTeam.members.ToArray();

    }


    void Update()
    {

        EvaluateDanger();

    }

}
