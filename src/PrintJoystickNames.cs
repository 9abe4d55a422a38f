/*
 * Declares no members, so attaching it has no effect at run time.
 */
using UnityEngine;

public class PrintJoystickNames : MonoBehaviour 
{
}
