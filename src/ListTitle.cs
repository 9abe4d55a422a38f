/*
 * Eases toward targetPosition every frame; InitiliazeMenuList snaps it 3 units above the target so
 * it drops into place.
 */
using UnityEngine;

public class ListTitle : MonoBehaviour
{
	public Vector3 targetPosition;

	void Update()
	{
		transform.localPosition = Vector3.Lerp( transform.localPosition, targetPosition, Time.deltaTime * 20 );
	}

	public void InitiliazeMenuList()
	{
		transform.localPosition = targetPosition + new Vector3( 0, 3, 0 );
	}
}
