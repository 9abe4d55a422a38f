/*
 * Holds one phone's latest input, read from semicolon-separated packets. A packet has the id,
 * movement x and y, flick x and y, then nine flags in this order: A, B, X, Start, flick down, A
 * held, B held, X held and Start held. The packet constructor and InterpretString parse the same
 * layout, and ToString writes it back out in that order, so its output parses again. For example,
 * "p1;0.5;-1;0;0;1;0;0;0;0;0;0;0;0" gives a movement of (0.5, -1) with only A pressed.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Globalization;

public class SmartphoneController {

    public string controllerId;
    public Vector2 movementAxis;
    /// <summary>
    /// Both constructors start this at zero. Each InterpretString call sets it to the movement from
    /// the parse before, so "just pressed" can be found by comparing the two.
    /// </summary>
    public Vector2 previousMovementAxis;
    public Vector2 flickAxis;

    public bool flickAxisDown;

    public bool buttonA;
    public bool buttonB;
    public bool buttonX;
    public bool buttonStart;

    public bool buttonAHeld;
    public bool buttonBHeld;
    public bool buttonXHeld;
    public bool buttonStartHeld;

    //Create Blank Initializer
    public SmartphoneController(string controllerIdOrData, bool useID = false) {
        // With useID the string is taken as a bare id and every input starts cleared; otherwise it
        // is parsed as a full packet.
        if(useID) {
            controllerId = controllerIdOrData;
            movementAxis = new Vector2(0, 0);
            previousMovementAxis = new Vector2(0, 0);
            flickAxis = new Vector2(0, 0);
            flickAxisDown = false;
            buttonA = false;
            buttonB = false;
            buttonX = false;
            buttonStart = false;
            buttonAHeld = false;
            buttonBHeld = false;
            buttonXHeld = false;
            buttonStartHeld = false;
        } else {
            //Define Initial Values from Incoming String
            string[] buttonValues = controllerIdOrData.Split(';');
            controllerId = buttonValues[0];
            // The floats are read with a dot whatever the culture; float.Parse throws on a malformed
            // field. A packet with fewer than 14 fields throws IndexOutOfRange.
            movementAxis.x = float.Parse(buttonValues[1], CultureInfo.InvariantCulture);
            movementAxis.y = float.Parse(buttonValues[2], CultureInfo.InvariantCulture);
            previousMovementAxis = new Vector2(0, 0);
            flickAxis.x = float.Parse(buttonValues[3], CultureInfo.InvariantCulture);
            flickAxis.y = float.Parse(buttonValues[4], CultureInfo.InvariantCulture);
            // A flag is true only when the field is exactly "1"; "true", " 1" or an empty field
            // all read as false.
            buttonA = (buttonValues[5] == "1") ? true : false;
            buttonB = (buttonValues[6] == "1") ? true : false;
            buttonX = (buttonValues[7] == "1") ? true : false;
            buttonStart = (buttonValues[8] == "1") ? true : false;
            flickAxisDown = (buttonValues[9] == "1") ? true : false;
            buttonAHeld = (buttonValues[10] == "1") ? true : false;
            buttonBHeld = (buttonValues[11] == "1") ? true : false;
            buttonXHeld = (buttonValues[12] == "1") ? true : false;
            buttonStartHeld = (buttonValues[13] == "1") ? true : false;
        }
    }

    /// <summary>
    /// Updates this controller in place from a new packet.
    /// </summary>
    public void InterpretString(string data) {
        string[] buttonValues = data.Split(';');
        controllerId = buttonValues[0];

        //Set previous movement axis before creating a new one, so we can compare to see if the player just pressed a direction
        previousMovementAxis = movementAxis;
        // If a later field is missing or malformed, the exception comes partway through. The
        // previous axis and any earlier fields have already been overwritten by then.
        movementAxis.x = float.Parse(buttonValues[1], CultureInfo.InvariantCulture);
        movementAxis.y = float.Parse(buttonValues[2], CultureInfo.InvariantCulture);
        flickAxis.x = float.Parse(buttonValues[3], CultureInfo.InvariantCulture);
        flickAxis.y = float.Parse(buttonValues[4], CultureInfo.InvariantCulture);
        buttonA = (buttonValues[5] == "1") ? true : false;
        buttonB = (buttonValues[6] == "1") ? true : false;
        buttonX = (buttonValues[7] == "1") ? true : false;
        buttonStart = (buttonValues[8] == "1") ? true : false;

        flickAxisDown = (buttonValues[9] == "1") ? true : false;
        buttonAHeld = (buttonValues[10] == "1") ? true : false;
        buttonBHeld = (buttonValues[11] == "1") ? true : false;
        buttonXHeld = (buttonValues[12] == "1") ? true : false;
        buttonStartHeld = (buttonValues[13] == "1") ? true : false;
    }

    /// <summary>
    /// Writes 14 fields with no trailing separator. Floats use invariant formatting, so they match
    /// the invariant parse, and flags are written as "1" or "0".
    /// </summary>
    public override string ToString() {
        string returnString = string.Empty;
        returnString += controllerId + ";";

        returnString += movementAxis.x.ToString(CultureInfo.InvariantCulture) + ";";
        returnString += movementAxis.y.ToString(CultureInfo.InvariantCulture) + ";";
        returnString += flickAxis.x.ToString(CultureInfo.InvariantCulture) + ";";
        returnString += flickAxis.y.ToString(CultureInfo.InvariantCulture) + ";";

        returnString += ((buttonA) ? "1" : "0").ToString() + ";";
        returnString += ((buttonB) ? "1" : "0").ToString() + ";";
        returnString += ((buttonX) ? "1" : "0").ToString() + ";";
        returnString += ((buttonStart) ? "1" : "0").ToString() + ";";

        returnString += ((flickAxisDown) ? "1" : "0").ToString() + ";";
        returnString += ((buttonAHeld) ? "1" : "0").ToString() + ";";
        returnString += ((buttonBHeld) ? "1" : "0").ToString() + ";";
        returnString += ((buttonXHeld) ? "1" : "0").ToString() + ";";
        returnString += ((buttonStartHeld) ? "1" : "0").ToString();
        return returnString;
    }
}
