/*
 * Pulses a puck through random hues. With pulseSpeed 2 the timer passes 1 every half second, and
 * each time it does a new hue is picked at saturation 0.65. pulseCurve sets the brightness across
 * each cycle, and the colour is applied to this renderer's glow tint at alpha 0.15, to the puck's
 * coloured part and to its symbol.
 */
using UnityEngine;

public class NeonPulse : MonoBehaviour {
    public AnimationCurve pulseCurve;
	
    GameObject symbolObject;
    public GameObject puckObject;
    public GameObject puckColoredPart;
    
    float pulseTimer;
    float pulseSpeed = 2;
    HSBColor targetColor;
    
    void Start(){
        targetColor = new HSBColor(Random.value,0.65f,1);
        // The symbol object is read only once here, so a later change to currentSymbol is not
        // picked up.
        symbolObject = puckObject.GetComponent<BallSymbol>().currentSymbol;
    }
    
    void Update(){
	    pulseTimer += Time.deltaTime * pulseSpeed;
	    if(pulseTimer >= 1){
	        pulseTimer = 0;
	        // The brightness given here is overwritten by the curve value a few lines below.
	        targetColor = new HSBColor(Random.value,0.65f,0);
	    }
	    targetColor.b = pulseCurve.Evaluate(pulseTimer);
	    
	    Color finalColor = targetColor.ToColor();
	    finalColor.a = 0.15f;
	    
        GetComponent<Renderer>().material.SetColor("_TintColor",finalColor);
        puckColoredPart.GetComponent<Renderer>().material.color = targetColor.ToColor();
        symbolObject.GetComponent<Renderer>().material.color = targetColor.ToColor();
    }
}
