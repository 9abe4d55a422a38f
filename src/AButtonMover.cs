/*
 * Sets this object's local x position once at start from the current localization language,
 * keeping y and z as they are; any language not listed gets 17.53.
 */
using UnityEngine;

public class AButtonMover : MonoBehaviour
{
	void Start()
	{
		Vector3 pos = transform.localPosition;
		if( LocalizationManager.language == "French" )
		{
			pos.x = 32.14f;
		}
		else if( LocalizationManager.language == "Spanish" )
		{
			pos.x = 17.0f;
		}
		else if( LocalizationManager.language == "Italian" )
		{
			pos.x = 23.1f;
		}
		else if( LocalizationManager.language == "German" )
		{
			pos.x = 32.1f;
		}
		else
		{
			pos.x = 17.53f;
		}
		transform.localPosition = pos;
	}
}
