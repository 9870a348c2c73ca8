using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the languages as flag buttons. Picking one applies and saves it, then closes the screen and
/// gives back the time that opening it paused.
/// </summary>
public class TG_LanguageScreen : MonoBehaviour {
	public GameObject[] languages;		//flag buttons, each with an Image
	public string[] languageIDs;		//I2 names of the languages, in the same order
	public int selectedIndex;

	void Start(){
		for (int i = 0; i < languages.Length; i++) {
			int index = i;
			languages[i].GetComponent<Button>().onClick.AddListener(() => Choose(index));
		}
	}

	public void Show(){
		gameObject.SetActive(true);
		Refresh();
	}

	/// <summary>
	/// Marks the current language; an unknown one marks the first.
	/// </summary>
	public void Refresh(){
		selectedIndex = 0;
		for (int i = 0; i < languageIDs.Length; i++) {
			if (languageIDs[i] == TG_LanguageManager.instance.languageID) {
				selectedIndex = i;
			}
		}
	}

	void Choose(int index){
		TG_SoundManager.instance.PlayClickSound();
		TG_LanguageManager.instance.SetManualLanguage(languageIDs[index]);
		selectedIndex = index;
		TG_StaticVars.instance.mainMenuBar.SwitchTitle();
		TG_SaveLoad.Save();

		gameObject.SetActive(false);
		// Opened over settings, the pause stays until settings closes.
		if (!TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
			Time.timeScale = 1f;
		}
	}
}
