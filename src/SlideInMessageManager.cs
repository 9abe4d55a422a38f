/*
 * Holds the slide-in message prefabs and keeps one live "disrespected" message. The first
 * AddDisrespect call instantiates it with its stripe in the team colour, and later calls add to
 * that same instance through its DisrespectMessageAdjuster.
 */
using UnityEngine;

public class SlideInMessageManager : MonoBehaviour 
{
    public GameObject goalMessage;
    public GameObject oopsieMessage;
    public GameObject slamDunkMessage;
    public GameObject threeMessage;
    public GameObject twoMessage;
    public GameObject oneMessage;
    public GameObject startMessage;
    public GameObject matchOverMessage;
	public GameObject suddenDeathMessage;
    public GameObject disrespectedMessage;
    public GameObject finishMessage;
    public GameObject startFastMessage;

    private GameObject instantiatedDisrespectedMessage;

    public void AddDisrespect(TeamColor teamColor)
    {
        if(instantiatedDisrespectedMessage == null)
        {
            instantiatedDisrespectedMessage = Instantiate(disrespectedMessage);
            instantiatedDisrespectedMessage.GetComponent<SlideInMessage>().stripeColor = ColorManager.GetColor(teamColor);
        }
        else
        {
            instantiatedDisrespectedMessage.GetComponent<DisrespectMessageAdjuster>().AddDisrespect();
        }
    }
    /// <summary>
    /// Drops the reference without destroying the message, so the next AddDisrespect creates a new
    /// one. Unity's == null is also true once the instance is destroyed, which has the same effect.
    /// </summary>
    public void ResetDisrespect()
    {
        instantiatedDisrespectedMessage = null;
    }
}
