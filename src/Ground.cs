/*
 * Adds no behaviour; its presence on an object is its only effect.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    
}
