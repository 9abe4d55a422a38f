/*
 * Turns on the ball's trail and the one extra effect object that matches the player's team color.
 * GLITTER swaps the trail for sparkles. Colors without a special effect get only the trail.
 * DeactivateSpecialColors turns every effect object off, trail included.
 */
using UnityEngine;

public class BallSpecialColors : MonoBehaviour {
    public GameObject sparkles;
    public GameObject toxic;
    public GameObject goldShine;
    public GameObject neonPulse;
    public GameObject fire;
    public GameObject trail;
    private TeamColor teamColor;
	
	// Use this for initialization
	void Start () {
        // Cached once here. ActivateSpecialColors reads this cached value, so calling it again
        // uses the color from Start.
        teamColor = GetComponent<BallData>().playerData.teamColor;
        ActivateSpecialColors();
    }
	
    public void ActivateSpecialColors(){
        // The trail is turned on first so that every color keeps it unless a branch below turns it
        // off.
        trail.SetActive(true);
        if (teamColor == TeamColor.GLITTER){
            sparkles.SetActive(true);
            trail.SetActive(false);
        }else if(teamColor == TeamColor.TOXIC){
            toxic.SetActive(true);
        }else if(teamColor == TeamColor.GOLD){
            goldShine.SetActive(true);
        }else if(teamColor == TeamColor.STROBE){
            neonPulse.SetActive(true);
        }else if(teamColor == TeamColor.FIRE){
            fire.SetActive(true);
        }
    }

    /// <summary>
    /// Turns off all six objects, including the trail that ActivateSpecialColors turns on for most
    /// colors.
    /// </summary>
    public void DeactivateSpecialColors()
    {
        sparkles.SetActive(false);
        trail.SetActive(false);
        toxic.SetActive(false);
        goldShine.SetActive(false);
        neonPulse.SetActive(false);
        fire.SetActive(false);
    }
}
