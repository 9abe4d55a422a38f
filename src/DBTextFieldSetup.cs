/*
 * Routes debug text to a Unity Text or TextMesh component on the same object. DBTextFieldSetup
 * registers those components with the static DBText at Start. After that, any code can call
 * setText, addText or addLine to write to every registered display at once. Displays live in
 * static fields, so the last registered of each kind replaces the earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

// attach this script to DBText prefab to enable easier prefab setup.
public class DBTextFieldSetup : MonoBehaviour{
	
	/// <summary>
	/// Both component kinds are checked, so an object with both feeds both displays.
	/// </summary>
	void Start(){
		
		Text text = transform.GetComponent<Text> ();
		if(text != null){			
			DBText.setTextDisplay(text);			
		}
		
		TextMesh textMesh = transform.GetComponent<TextMesh> ();
		if(textMesh != null){			
			DBText.setTextDisplay(textMesh);			
		}
		
	}
}

public static class DBText{
	
	public static int maxLines = 20;
	
	public static int numLines;
	
	public static Text dbtext;
	
	public static TextMesh dbtextMesh;
	
	static string tempString; // prevents nullreference, buffers text until dbtext is initialized.
	static bool useTempString = false; // for escaping previous statement.
	
	/// <summary>
	/// A null argument is ignored, so the earlier display stays in place.
	/// </summary>
	public static void setTextDisplay(Text text){
		
		if(text != null){
		
			dbtext = text;			
			
			if (tempString != null) {				
				dbtext.text = tempString;
			}
			
		}
		
	}
	
	public static void setTextDisplay(TextMesh text){
		
		if(text != null){
		
			dbtextMesh = text;
			
			if (tempString != null) {				
				dbtextMesh.text = tempString;
			}
			
		}
		
	}
	
	public static void setText(string s){
		
		if (dbtext != null) {
			dbtext.text = s;			
		}
		
		if (dbtextMesh != null) {
			dbtextMesh.text = s;			
		}
		
		if (useTempString) {
			tempString = s;
		}
		
	}
	
	public static void addText(string s){
		
		if (dbtext != null) {
			dbtext.text += s;
		}
		
		if (dbtextMesh != null) {
			dbtextMesh.text += s;
		}
		
		if (useTempString) {
			tempString += s;
		}
		
	}
	
	/// <summary>
	/// The newline goes before the text, so addLine("a") then addLine("b") yields "\na\nb".
	/// </summary>
	public static void addLine(string s){
		
		addLine ();		
		addText (s);
		
	}
	
	public static void addLine(){		
		
		if (dbtext != null) {
			dbtext.text += "\n";
		}
		
		if (dbtextMesh != null) {
			dbtextMesh.text += "\n";
		}
		
		if (useTempString) {
			tempString += "\n";
		}
		
	}
	
	public static void clearText(){
		if (dbtext != null) {
			dbtext.text = string.Empty;
		}
	}
	
}
