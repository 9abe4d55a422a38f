/*
 * Each enable schedules Open to run 0.333 seconds later.
 */
using UnityEngine;

public class OpenHelp : MonoBehaviour 
{
	void OnEnable()
	{
		Invoke("Open", 0.333f);
	}

	public void Open()
	{
	}

	void OnShowHelp(UnityPlugin.AsyncStatus status, UnityAOT.ActionAsyncOp op)
	{
	}

}
