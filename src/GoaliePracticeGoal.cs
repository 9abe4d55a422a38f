/*
 * Registers a shot on the goalie practice manager when a puck sits in this trigger during live
 * play, unless that manager already reports a goal scored. A loose puck always counts, and a
 * carried one counts only if its carrier is on otherTeam. Each counted shot plays one of two
 * cheers at random.
 */
using UnityEngine;

public class GoaliePracticeGoal : MonoBehaviour
{
    public TeamData otherTeam;

    void OnTriggerStay2D(Collider2D collider2D)
    {
        if(!Globals.gameManager.roundOver && Globals.gameManager.startCountdown <= 0f && collider2D.gameObject.GetComponent<Puck>() && !Globals.gameManager.goaliePracticeManager.goalScored)
        {
            bool validGoal = false;

            // There is no own-goal case here: any loose puck scores, whoever last touched it.
            if(collider2D.gameObject.GetComponent<Puck>().carryer == null)
            {
                validGoal = true;
            }
            else if(collider2D.gameObject.GetComponent<Puck>().carryer.GetComponent<BallData>().team == otherTeam)
            {
                validGoal = true;
            }

            if(!validGoal)
                return;

            Globals.gameManager.goaliePracticeManager.ScoreShot();

            if(Random.value < 0.5f)
            {
                Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringGoalSound, 8f, 0.4f, 1f, true);
            }
            else
            {
                Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringGoalSound2, 8f, 0.4f, 1f, true);
            }
        }
    }
}
