/*
 * When PressButton is called, sends the configured message to the target object, passing the
 * integer argument only if useArgument is set; a missing receiver is ignored.
 */
using UnityEngine;

public class SendMessageButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName;
	public bool useArgument;
	public int argument;

	void OnMouseUpAsButton () {
	}

	public void PressButton () {
		if (useArgument) {
			targetObject.SendMessage(messageName, argument, SendMessageOptions.DontRequireReceiver);
		} else {
			targetObject.SendMessage(messageName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
