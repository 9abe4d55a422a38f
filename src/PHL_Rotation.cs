/*
 * Hides the cursor and sways this object around a fixed base rotation. The offset is built up from
 * mouse movement and from the left stick of up to eight controllers, clamped to ±4.5 of yaw and -1
 * to 1.5 of pitch, and eased toward with Slerp.
 */
using UnityEngine;

public class PHL_Rotation : MonoBehaviour {
    Vector3 baseRotation;
    Vector3 rotationAddition;
    Vector3 slerpedRotation;
    	
    void Start(){
        Cursor.visible = false;
	    baseRotation = new Vector3(270,195.7962f,0);
	    slerpedRotation = baseRotation;
    }
    
    void Update(){
	    rotationAddition.y += Input.GetAxis("Mouse X") * 0.25f;
	    // Mouse Y is subtracted, while stick vertical is added below, so the two pitch in opposite
	    // directions for the same sign.
	    rotationAddition.x -= Input.GetAxis("Mouse Y") * 0.25f;
	    
	    for(int i=1; i<=8; i++){
	        rotationAddition.y += InputSurrogate.Instance.GetAxis(i-1,ControlAxes.LeftHorizontal);
	        rotationAddition.x += InputSurrogate.Instance.GetAxis(i-1,ControlAxes.LeftVertical);
        }
	    
	    rotationAddition.y = Mathf.Clamp(rotationAddition.y,-4.5f,4.5f);
	    rotationAddition.x = Mathf.Clamp(rotationAddition.x,-1,1.5f);
	    slerpedRotation = Vector3.Slerp(slerpedRotation,baseRotation + rotationAddition,Time.deltaTime * 3);
	    
	    // The rotation is rebuilt from identity each frame: yaw goes about world up first, then
	    // pitch goes about the already turned local axis.
	    transform.rotation = Quaternion.identity;
	    transform.Rotate(0,slerpedRotation.y,0,Space.World);
	    transform.Rotate(slerpedRotation.x,0,0);
    }
}
