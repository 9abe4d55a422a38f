/*
 * Keeps team colors in static state. The first Awake in a run sets red and blue as the team
 * colors, and every Awake copies the inspector colors into the static table that GetColor indexes
 * by enum value.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	public static Color[] colors = null;
	public Color[] colorAssigners;
	
	public static bool colorsAssigned;
	public static TeamColor team1Color;
	public static TeamColor team2Color;
	
	void Awake(){
	
		if(!colorsAssigned){
		
			colorsAssigned = true;
			
			team1Color = TeamColor.RED;
			team2Color = TeamColor.BLUE;
			
		}
		
		colors = new Color[colorAssigners.Length];		
		for(int i=0;i<colors.Length;i++){
			colors[i] = colorAssigners[i];
		}		
	}
	
	public static Color GetColor(TeamColor color)
	{
		if(colors == null){
			colors = new Color[20];
		}
		
		return colors[(int)color];
	}
	
	public static string GetColorString(TeamColor color)
	{
		string colorString = color.ToString();
		
		// Turns an upper-case enum name such as RED into Red.
		colorString = colorString.Substring(0, 1).ToUpper() + colorString.Substring(1).ToLower();
		
		return colorString;				
	}	
}
