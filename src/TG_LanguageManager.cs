/*
 * Chooses and applies the game's display language through an I2.Loc.SetLanguage component on the
 * same GameObject, exposing the latest manager through a static field. Each apply method writes a
 * language name into that component and calls ApplyLanguage. SetDefaultLanguage maps Unity's
 * system language to a name and otherwise falls back to Java's default locale code.
 */
using UnityEngine;

public class TG_LanguageManager : MonoBehaviour {
	/// <summary>
	/// Points to the manager whose Awake ran most recently.
	/// </summary>
	public static TG_LanguageManager instance;
	/// <summary>
	/// I2.Loc language name, such as "French (France)"; SetManualLanguage overwrites it.
	/// </summary>
	public string languageID;

	void Awake(){
		// An earlier manager's component is destroyed, so only the newest stays referenced.
		if (instance != null) {
			Destroy (instance);
		}
		instance = this;
	}

	void Start () {
		// The string must match the method name exactly, or nothing runs after the two-second
		// delay.
		Invoke("ChangeAndSetLanguage", 2);
	}

	void Update () {
	
	}

	public void ChangeAndSetLanguage(){
		I2.Loc.SetLanguage Language = GetComponent<I2.Loc.SetLanguage>();
		// English goes first and languageID second, so languageID is what stays in effect.
		Language._Language = "English";
		Language.ApplyLanguage();
		Language._Language = languageID;
		Language.ApplyLanguage();
	}

	public void SetLanguage(){
		I2.Loc.SetLanguage Language = GetComponent<I2.Loc.SetLanguage>();
		Language._Language = languageID;
		Language.ApplyLanguage();
	}

	public void SetManualLanguage(string language){
	
		languageID = language;
		
		I2.Loc.SetLanguage Language = GetComponent<I2.Loc.SetLanguage>();
		Language._Language = language;
		Language.ApplyLanguage();
	}

	public void SetDefaultLanguage(){

		SystemLanguage current = Application.systemLanguage;

		if (current == SystemLanguage.English) {
			SetManualLanguage("English");
		} else if (current == SystemLanguage.Indonesian) {
			SetManualLanguage("Indonesian");
		} else if (current == SystemLanguage.Portuguese) {
			SetManualLanguage("Portuguese");
		} else if (current == SystemLanguage.Vietnamese) {
			SetManualLanguage("Vietnamese");
		} else if (current == SystemLanguage.Thai) {
			SetManualLanguage("Thai");
		} else if (current == SystemLanguage.Japanese) {
			SetManualLanguage("Japanese");
		} else if (current == SystemLanguage.Korean) {
			SetManualLanguage("Korean");
		} else if (current == SystemLanguage.German) {
			SetManualLanguage("German");
		} else if (current == SystemLanguage.French) {
			SetManualLanguage("French (France)");
		} else if (current == SystemLanguage.Italian) {
			SetManualLanguage("Italian");
		} else if (current == SystemLanguage.Spanish) {
			SetManualLanguage("Spanish");
		} else if (current == SystemLanguage.Chinese || current == SystemLanguage.ChineseSimplified) {
			SetManualLanguage("Chinese");
		} else if (current == SystemLanguage.ChineseTraditional) {
			SetManualLanguage("Chinese (Traditional)");
		} else if (current == SystemLanguage.Russian) {
			SetManualLanguage("Russian");
		} else {
			// Example: Dutch matches no branch, so the Java locale decides, and an unlisted code
			// such as "nl" ends in English.
			SwitchAndroidLanguage ();
		}

	}

	public void SwitchAndroidLanguage(){

		Debug.Log ("Detecting Language using JAVA");

		string languageCode = GetLanguage();

		switch (languageCode) {

		case "en":
			SetManualLanguage("English");
			break;
		// "in" is the code Java's Locale reports for Indonesian.
		case "in":
			SetManualLanguage("Indonesian");
			break;
		case "pt":
			SetManualLanguage("Portuguese");
			break;
		case "vi":
			SetManualLanguage("Vietnamese");
			break;
		case "th":
			SetManualLanguage("Thai");
			break;
		case "ja":
			SetManualLanguage("Japanese");
			break;
		case "ko":
			SetManualLanguage("Korean");
			break;
		case "de":
			SetManualLanguage("German");
			break;
		case "fr":
			SetManualLanguage("French (France)");
			break;
		case "it":
			SetManualLanguage("Italian");
			break;
		case "es":
			SetManualLanguage("Spanish");
			break;
		case "zh":
			SetManualLanguage("Chinese");
			break;

		case "ru":
			SetManualLanguage("Russian");
			break;

		default:
			SetManualLanguage("English");
			break;
		}

	}

	public string GetLanguage(){
		try{
			AndroidJavaClass cls = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject locale = cls.CallStatic<AndroidJavaObject>("getDefault");
			// Only the language part of the locale is returned, without the region.
			return locale.Call<string>("getLanguage");
		} catch(System.Exception e){
			Debug.Log (e.Message);
			// "Error" matches no case in SwitchAndroidLanguage, so a failed lookup selects
			// English.
			return "Error";
		}

	}

}
