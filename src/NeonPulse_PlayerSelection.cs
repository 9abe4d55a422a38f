/*
 * Pulses this renderer's colour through random hues at saturation 0.65 and full brightness,
 * picking a new hue every half second, with pulseCurve driving the alpha over each cycle.
 */
using UnityEngine;

public class NeonPulse_PlayerSelection : MonoBehaviour {
    public AnimationCurve pulseCurve;
	    
    float pulseTimer;
    float pulseSpeed = 2;
    HSBColor targetColor;
    
    void Start(){
        targetColor = new HSBColor(Random.value,0.65f,1);
    }
    
    void Update(){
	    pulseTimer += Time.deltaTime * pulseSpeed;
	    if(pulseTimer >= 1){
	        pulseTimer = 0;
	        targetColor = new HSBColor(Random.value,0.65f,1);
	    }
	    
	    Color finalColor = targetColor.ToColor();
	    finalColor.a = pulseCurve.Evaluate(pulseTimer);
	    
        GetComponent<Renderer>().material.color = finalColor;
    }
}
