/*
 * Holds an inspector-populated list of blood splatter components for other code to use.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodSplatterManager : MonoBehaviour
{
	public List<BloodSplatter> bloodSplatters;
}
