/*
 * Scores a goal for otherTeam when a puck sits in this trigger during live play, and gives the
 * goal a material picked by team colour. The puck's carrier state decides the goal type. A loose
 * puck gives a normal goal, or an own goal when its last carrier was not on otherTeam. A puck
 * carried in by a member of otherTeam gives a slam dunk. A scored goal is reported to the game
 * manager, plays one of two cheers at random and rumbles every member of otherTeam.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    public TeamData otherTeam;

    /// <summary>
    /// If otherTeam's colour equals team1Color, the goal takes the team2Color material, and
    /// otherwise the team1Color one. The colour's enum value is the array index. A null otherTeam
    /// leaves the material unchanged.
    /// </summary>
    public void Initialize()
    {
        if(otherTeam != null)
        {
            if(otherTeam.teamColor == ColorManager.team1Color)
            {
                GetComponent<Renderer>().material = Globals.gameManager.goalMaterialManager.goalMaterials[(int)ColorManager.team2Color];
            }
            else
            {
                GetComponent<Renderer>().material = Globals.gameManager.goalMaterialManager.goalMaterials[(int)ColorManager.team1Color];
            }
        }
    }

    void OnTriggerStay2D(Collider2D collider2D)
    {
        // Acts only while the round is not over and the start countdown has reached zero;
        // colliders without a Puck are ignored.
        if(Globals.gameManager && !Globals.gameManager.roundOver && Globals.gameManager.startCountdown <= 0f && collider2D.gameObject.GetComponent<Puck>())
        {
            GoalType goalType = GoalType.NORMAL;
            bool validGoal = false;

            if(collider2D.gameObject.GetComponent<Puck>().carryer == null)
            {
                validGoal = true;

                // A loose puck last carried by a player not on otherTeam counts as an own goal,
                // and scores nothing at all when shotFromOwnGoal is set. A null lastCarryer keeps
                // it a normal goal.
                if(collider2D.gameObject.GetComponent<Puck>().lastCarryer != null && collider2D.gameObject.GetComponent<Puck>().lastCarryer.GetComponent<BallData>().team != otherTeam)
                {
                    goalType = GoalType.OOPSIE;

                    if(collider2D.gameObject.GetComponent<Puck>().shotFromOwnGoal)
                    {
                        validGoal = false;
                    }
                }
            }
            else if(collider2D.gameObject.GetComponent<Puck>().carryer.GetComponent<BallData>().team == otherTeam)
            {
                // A carried puck scores only when its carrier is on otherTeam; a carrier from any
                // other team gives no goal.
                validGoal = true;

                goalType = GoalType.SLAMDUNK;
            }

            if(!validGoal)
                return;

            Globals.gameManager.ScoreGoal(otherTeam, goalType);

            // Each of the two cheer clips has an equal chance.
            if(Random.value < 0.5f)
            {
                Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringGoalSound, 8f, 0.4f, 1f, true);
            }
            else
            {
                Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringGoalSound2, 8f, 0.4f, 1f, true);
            }

            foreach(BallData ballData in otherTeam.members)
            {
                ballData.gameObject.GetComponent<BallVibrator>().presetVibrate(rumblePreset.Goal);
            }
        }
    }

    public enum GoalType {NORMAL, OOPSIE, SLAMDUNK, ONETWO};
}
