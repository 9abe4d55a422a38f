/*
 * Swaps control between this ball and another one. This ball becomes human-controlled: its robot
 * indicator is hidden, its input names are built from the other ball's joystick number, and it
 * takes the other ball's name tag text. The other ball becomes AI, with its input names and name
 * tag cleared and its robot indicator shown. Both balls end up with movement enabled and a base
 * speed of 600.
 */
using UnityEngine;

public class BallSwitcher : MonoBehaviour {

	public void SwitchWith(BallData otherBall){
		this.GetComponent<BallData>().robotIndicator.SetActive(false);
		this.GetComponent<BallMovement>().enabled = true;
		this.GetComponent<BallData>().AI = false;
        this.GetComponent<BallData>().baseSpeed = 600;
        //switch input methods 
        int newPlayer = otherBall.GetComponent<BallData>().playerData.joystickNum;
        // Joystick number 0 selects keyboard and mouse input. In both schemes sprint shares its
        // buttons with charge.
        if (newPlayer == 0){
            this.GetComponent<BallInput>().axisName_x1 = "HorizontalKeyboard";
            this.GetComponent<BallInput>().axisName_y1 = "VerticalKeyboard";
            this.GetComponent<BallInput>().axisName_x2 = "Mouse X";
            this.GetComponent<BallInput>().axisName_y2 = "Mouse Y";
            this.GetComponent<BallInput>().buttonName_shoot = "ShootKeyboard";
            this.GetComponent<BallInput>().buttonName_shootAlt = "ShootKeyboard";
            this.GetComponent<BallInput>().buttonName_charge = "ChargeKeyboard";
            this.GetComponent<BallInput>().buttonName_chargeAlt = "ChargeKeyboard";
            this.GetComponent<BallInput>().buttonName_sprint = "ChargeKeyboard";
            this.GetComponent<BallInput>().buttonName_sprintAlt = "ChargeKeyboard";
        }else{
            // The player number is appended to each name. For example, joystick 3 gives
            // "Joystick1X_P3" and "R1_P3".
            this.GetComponent<BallInput>().axisName_x1 = "Joystick1X_P" + newPlayer;
            this.GetComponent<BallInput>().axisName_y1 = "Joystick1Y_P" + newPlayer;
            this.GetComponent<BallInput>().axisName_x2 = "Joystick2X_P" + newPlayer;
            this.GetComponent<BallInput>().axisName_y2 = "Joystick2Y_P" + newPlayer;
            this.GetComponent<BallInput>().buttonName_shoot = "R1_P" + newPlayer;
            this.GetComponent<BallInput>().buttonName_shootAlt = "A_P" + newPlayer;
            this.GetComponent<BallInput>().buttonName_charge = "L1_P" + newPlayer;
            this.GetComponent<BallInput>().buttonName_chargeAlt = "B_P" + newPlayer;
            this.GetComponent<BallInput>().buttonName_sprint = "L1_P" + newPlayer;
            this.GetComponent<BallInput>().buttonName_sprintAlt = "B_P" + newPlayer;
        }

        //switch name tag
        this.GetComponent<BallNameTag>().enabled = true;
		// Must run before the other ball's tag is cleared further down, or this ball would copy an
		// empty name.
		this.GetComponent<BallNameTag>().nameTag.text = otherBall.GetComponent<BallNameTag>().nameTag.text;
        
		otherBall.robotIndicator.SetActive(true);
		otherBall.GetComponent<BallMovement>().enabled = true;
		otherBall.AI = true;
        otherBall.baseSpeed = 600;
        // Empty axis and button names leave the AI ball with no input names bound.
        otherBall.GetComponent<BallInput>().axisName_x1 = string.Empty;
        otherBall.GetComponent<BallInput>().axisName_y1 = string.Empty;
        otherBall.GetComponent<BallInput>().axisName_x2 = string.Empty;
        otherBall.GetComponent<BallInput>().axisName_y2 = string.Empty;
        otherBall.GetComponent<BallInput>().buttonName_shoot = string.Empty;
        otherBall.GetComponent<BallInput>().buttonName_shootAlt = string.Empty;
        otherBall.GetComponent<BallInput>().buttonName_charge = string.Empty;
        otherBall.GetComponent<BallInput>().buttonName_chargeAlt = string.Empty;
        otherBall.GetComponent<BallInput>().buttonName_sprint = string.Empty;
        otherBall.GetComponent<BallInput>().buttonName_sprintAlt = string.Empty;
        otherBall.GetComponent<BallNameTag>().nameTag.text = string.Empty;
		otherBall.GetComponent<BallNameTag>().enabled = false;
	}
}
