/*
 * Shows a falling copy of a ball. Initialize gives it the team material, then either the robot
 * head (AI) or one player symbol and the name tag, plus the effect for special team colors. It
 * also schedules Die, which flags the copy dead after 8 seconds. Update makes it fall along +z
 * with steadily growing speed.
 */
using UnityEngine;

public class BallFallDummy : MonoBehaviour
{

    public GameObject coloredParts;
    public TextMesh nameTag;

    public GameObject[] symbols;
    public GameObject robotHead;

    public GameObject sparkleEffects;
    public GameObject toxicEffects;
    public GameObject neonEffects;
    public GameObject goldEffects;
    public GameObject fireEffects;

    private float fallSpeed;

    public bool dead;
    
    private float gravity = 20;

    public void Initialize(int teamColor, string playerName, int symbolNumber, bool AI)
    {
        
        // teamColor is an index into ballMaterials, the same number as the TeamColor enum value
        // compared below.
        coloredParts.GetComponent<Renderer>().material = Globals.gameManager.ballMaterialManager.ballMaterials[teamColor];

        if (AI)
        {
            robotHead.SetActive(true);
            robotHead.GetComponent<Renderer>().material = Globals.gameManager.ballMaterialManager.ballMaterials[teamColor];
        }
        else
        {
            // symbolNumber must be a valid index into symbols.
            symbols[symbolNumber].SetActive(true);
            symbols[symbolNumber].GetComponent<Renderer>().material = Globals.gameManager.ballMaterialManager.ballMaterials[teamColor];
        }
        
        if(AI)
            nameTag.text = string.Empty;
        else
            nameTag.text = playerName;

        //Activate special team color effects
        if (teamColor == (int)TeamColor.GLITTER)
            sparkleEffects.SetActive(true);
        else if (teamColor == (int)TeamColor.TOXIC)
            toxicEffects.SetActive(true);
        else if (teamColor == (int)TeamColor.STROBE)
            neonEffects.SetActive(true);
        else if (teamColor == (int)TeamColor.GOLD)
        {
            goldEffects.SetActive(true);
            
        }
        else if (teamColor == (int)TeamColor.FIRE)
            fireEffects.SetActive(true);

        dead = false;
        // Die only sets the flag; it does not destroy the object.
        Invoke("Die", 8);

    }

    private void Die()
    {

        dead = true;

    }

    void Update()
    {

        // Speed grows by gravity each second: after 1 second it moves at 20 units per second along
        // +z, the same way BallFall moves a fallen ball's mesh.
        fallSpeed += Time.deltaTime * gravity;
        transform.position += Vector3.forward * fallSpeed * Time.deltaTime;

    }
}
