using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

[ExecuteInEditMode]
public class XLSConverter : MonoBehaviour
{	
	public DataTable gameTextDataTable;
	public EXCELREADER excelReader;
	
	public string[] languageNames;
	
	public bool convert;
	
	/// <summary>
	/// Parallel lists: the character at index j is replaced with the escape at index j, so entries
	/// must be added in pairs.
	/// </summary>
	public List<string> unicodeEscapes;
	public List<string> unicodeCharacters;
	
	void Update(){
	
		if(convert){
			
			// Cleared before the work, so one toggle gives one pass even if reading or writing
			// throws.
			convert = false;
			
			// Rebuilt on every pass, so edits made to these lists in the inspector are
			// overwritten.
			unicodeEscapes = new List<string>();
			unicodeCharacters = new List<string>();

			unicodeCharacters.Add("à");
			unicodeEscapes.Add("\\u00e0");
			unicodeCharacters.Add("á");
			unicodeEscapes.Add("\\u00e1");
			unicodeCharacters.Add("â");
			unicodeEscapes.Add("\\u00e2");
			unicodeCharacters.Add("ã");
			unicodeEscapes.Add("\\u00e3");
			unicodeCharacters.Add("ä");
			unicodeEscapes.Add("\\u00e4");
			unicodeCharacters.Add("å");
			unicodeEscapes.Add("\\u00e5");
			unicodeCharacters.Add("æ");
			unicodeEscapes.Add("\\u00e6");
			unicodeCharacters.Add("ç");
			unicodeEscapes.Add("\\u00e7");
			unicodeCharacters.Add("è");
			unicodeEscapes.Add("\\u00e8");
			unicodeCharacters.Add("é");
			unicodeEscapes.Add("\\u00e9");
			unicodeCharacters.Add("ê");
			unicodeEscapes.Add("\\u00ea");
			unicodeCharacters.Add("ë");
			unicodeEscapes.Add("\\u00eb");
			unicodeCharacters.Add("ì");
			unicodeEscapes.Add("\\u00ec");
			unicodeCharacters.Add("í");
			unicodeEscapes.Add("\\u00ed");
			unicodeCharacters.Add("î");
			unicodeEscapes.Add("\\u00ee");
			unicodeCharacters.Add("ï");
			unicodeEscapes.Add("\\u00ef");
			unicodeCharacters.Add("ð");
			unicodeEscapes.Add("\\u00f0");
			unicodeCharacters.Add("ñ");
			unicodeEscapes.Add("\\u00f1");
			unicodeCharacters.Add("ò");
			unicodeEscapes.Add("\\u00f2");
			unicodeCharacters.Add("ó");
			unicodeEscapes.Add("\\u00f3");
			unicodeCharacters.Add("ô");
			unicodeEscapes.Add("\\u00f4");
			unicodeCharacters.Add("õ");
			unicodeEscapes.Add("\\u00f5");
			unicodeCharacters.Add("ö");
			unicodeEscapes.Add("\\u00f6");
			unicodeCharacters.Add("÷");
			unicodeEscapes.Add("\\u00f7");
			unicodeCharacters.Add("ø");
			unicodeEscapes.Add("\\u00f8");
			unicodeCharacters.Add("ù");
			unicodeEscapes.Add("\\u00f9");
			unicodeCharacters.Add("ú");
			unicodeEscapes.Add("\\u00fa");
			unicodeCharacters.Add("û");
			unicodeEscapes.Add("\\u00fb");
			unicodeCharacters.Add("ü");
			unicodeEscapes.Add("\\u00fc");
			unicodeCharacters.Add("ý");
			unicodeEscapes.Add("\\u00fd");
			unicodeCharacters.Add("þ");
			unicodeEscapes.Add("\\u00fe");
			unicodeCharacters.Add("ÿ");
			unicodeEscapes.Add("\\u00ff");
			
			unicodeCharacters.Add("À");
			unicodeEscapes.Add("\\u00c0");
			unicodeCharacters.Add("Á");
			unicodeEscapes.Add("\\u00c1");
			unicodeCharacters.Add("Â");
			unicodeEscapes.Add("\\u00c2");
			unicodeCharacters.Add("Ã");
			unicodeEscapes.Add("\\u00c3");
			unicodeCharacters.Add("Ä");
			unicodeEscapes.Add("\\u00c4");
			unicodeCharacters.Add("Å");
			unicodeEscapes.Add("\\u00c5");
			unicodeCharacters.Add("Æ");
			unicodeEscapes.Add("\\u00c6");
			unicodeCharacters.Add("Ç");
			unicodeEscapes.Add("\\u00c7");
			unicodeCharacters.Add("È");
			unicodeEscapes.Add("\\u00c8");
			unicodeCharacters.Add("É");
			unicodeEscapes.Add("\\u00c9");
			unicodeCharacters.Add("Ê");
			unicodeEscapes.Add("\\u00ca");
			unicodeCharacters.Add("Ë");
			unicodeEscapes.Add("\\u00cb");
			unicodeCharacters.Add("Ì");
			unicodeEscapes.Add("\\u00cc");
			unicodeCharacters.Add("Í");
			unicodeEscapes.Add("\\u00cd");
			unicodeCharacters.Add("Î");
			unicodeEscapes.Add("\\u00ce");
			unicodeCharacters.Add("Ï");
			unicodeEscapes.Add("\\u00cf");
			unicodeCharacters.Add("Ð");
			unicodeEscapes.Add("\\u00d0");
			unicodeCharacters.Add("Ñ");
			unicodeEscapes.Add("\\u00d1");
			unicodeCharacters.Add("Ò");
			unicodeEscapes.Add("\\u00d2");
			unicodeCharacters.Add("Ó");
			unicodeEscapes.Add("\\u00d3");
			unicodeCharacters.Add("Ô");
			unicodeEscapes.Add("\\u00d4");
			unicodeCharacters.Add("Õ");
			unicodeEscapes.Add("\\u00d5");
			unicodeCharacters.Add("Ö");
			unicodeEscapes.Add("\\u00d6");
			unicodeCharacters.Add("×");
			unicodeEscapes.Add("\\u00d7");
			unicodeCharacters.Add("Ø");
			unicodeEscapes.Add("\\u00d8");
			unicodeCharacters.Add("Ù");
			unicodeEscapes.Add("\\u00d9");
			unicodeCharacters.Add("Ú");
			unicodeEscapes.Add("\\u00da");
			unicodeCharacters.Add("Û");
			unicodeEscapes.Add("\\u00db");
			unicodeCharacters.Add("Ü");
			unicodeEscapes.Add("\\u00dc");
			unicodeCharacters.Add("Ý");
			unicodeEscapes.Add("\\u00dd");
			
			// Extra characters outside the two accented runs, including œ from beyond Latin-1.
			unicodeCharacters.Add("ß");
			unicodeEscapes.Add("\\u00df");
			unicodeCharacters.Add("¿");
			unicodeEscapes.Add("\\u00bf");
			unicodeCharacters.Add("¡");
			unicodeEscapes.Add("\\u00a1");
			unicodeCharacters.Add("œ");
			unicodeEscapes.Add("\\u0153");
			
			// These names must match the sheet's column headers, read for each text cell. They
			// must also match the hashTable_ fields in the generated header that
			// LocalizationManager selects by the same names.
			languageNames = new string[5];
			languageNames[0] = "English";
			languageNames[1] = "French";
			languageNames[2] = "Spanish";
			languageNames[3] = "Italian";
			languageNames[4] = "German";
			
			string file = string.Empty;
			
			// Opens the generated class and its Start, which allocates the five tables; the brace
			// stays open for the Add lines.
			file += "using UnityEngine;\nusing System;\nusing System.Collections;\nusing System.Data;\nusing System.Data.Odbc;\n\npublic class LocalizationHashMaps : MonoBehaviour\n{\n	public static Hashtable hashTable_English;\n	public static Hashtable hashTable_French;\n	public static Hashtable hashTable_Spanish;\n	public static Hashtable hashTable_Italian;\n	public static Hashtable hashTable_German;\n\n	void Start()\n	{\n		hashTable_English = new Hashtable();\n		hashTable_French = new Hashtable();\n		hashTable_Spanish = new Hashtable();\n		hashTable_Italian = new Hashtable();\n		hashTable_German = new Hashtable();\n\n";
			
			// The sheet's first column holds keys; every other column used is looked up by
			// language name.
			gameTextDataTable = excelReader.readXLS(Application.dataPath + "/Localization/Localization.xls");
			
			// Every row of the sheet is converted.
			for(int x=0;x<gameTextDataTable.Rows.Count;x++){
				for(int i=0;i<languageNames.Length;i++){			
					// Each row yields one Add per language, e.g. row 0 gives five lines, English
					// to German. Backslash and quote are escaped so the generated literals compile.
					string key = gameTextDataTable.Rows[x][gameTextDataTable.Columns[0].ColumnName].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"");
					string text = gameTextDataTable.Rows[x][languageNames[i]].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"");
					// For key PLAY in French this gives the line hashTable_French.Add("PLAY",
					// "...");. Hashtable.Add throws on a duplicate key, so a key repeated in
					// column 0 makes the generated Start throw.
					string textLine = "		hashTable_" + languageNames[i] + ".Add(\"" + key + "\", \"" + text	+ "\");\n";
								
					// Replacement runs over the whole line, so accented keys are escaped too and
					// still compile to the same string.
					for(int j=0;j<unicodeCharacters.Count;j++){
						textLine = textLine.Replace(unicodeCharacters[j], unicodeEscapes[j]);
					}						
					file += textLine;					
				}				
			}
			
			// The generated Start ends by calling Initialize, so the tables exist before the
			// language is chosen. The finished source is written beside the sheet.
			file += "\n		MenuGlobals.menuManager.localizationManager.Initialize();\n	}\n}";
			// WriteAllText replaces any existing file at that path.
			System.IO.File.WriteAllText(Application.dataPath + "/Localization/LocalizationHashMaps.cs", file);
		}
	}
}
