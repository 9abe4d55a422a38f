/*
 * Activate shows the clue display when the current challenge is one of five team types. It sets
 * the star color and the input icon sprite from fixed array slots. Any other challenge type leaves
 * the display as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class DLS_Clue : MonoBehaviour {

    public GameObject allObjects;
    public Image spinningStar;
    public Image inputIcon;
    public float currentTime;
    public Color[] colors;
    public Sprite[] sprites;

    /// <summary>
    /// Slots are 0 sparkle, 1 toxic, 2 neon, 3 gold and 4 fire, so `colors` and `sprites` each need
    /// at least five entries.
    /// </summary>
    public void Activate(){
        if(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.SPARKLETEAM){
            spinningStar.color = colors[0];
            inputIcon.sprite = sprites[0];
            allObjects.gameObject.SetActive(true);
        }else if(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.TOXICTEAM){
            spinningStar.color = colors[1];
            inputIcon.sprite = sprites[1];
            allObjects.gameObject.SetActive(true);
        }else if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.NEONTEAM){
            spinningStar.color = colors[2];
            inputIcon.sprite = sprites[2];
            allObjects.gameObject.SetActive(true);
        }else if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.GOLDTEAM){
            spinningStar.color = colors[3];
            inputIcon.sprite = sprites[3];
            allObjects.gameObject.SetActive(true);
        }else if(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.FIRETEAM){
            spinningStar.color = colors[4];
            inputIcon.sprite = sprites[4];
            allObjects.gameObject.SetActive(true);
        }
    }
}
