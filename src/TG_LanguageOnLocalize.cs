/*
 * Stores two font sizes; OnLocalizeText has an empty body.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class TG_LanguageOnLocalize : MonoBehaviour {

	public int fontSizeNormal;
	public int fontSizeSmall;

	public void OnLocalizeText(){
		
	}

}
