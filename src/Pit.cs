/*
 * Makes any object with BallData that enters the trigger fall; such objects must also carry
 * BallFall.
 */
using UnityEngine;

public class Pit : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if(collider2D.gameObject.GetComponent<BallData>())
        {
            collider2D.gameObject.GetComponent<BallFall>().Fall();
        }
    }
}
