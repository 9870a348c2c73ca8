/*
 * Calls setup on three shared singletons in a fixed order when woken.
 */
using UnityEngine;

public class TG_Initializer : MonoBehaviour {

	void Awake () {

		TG_PlayerManager.instance.Init();  
		TG_StaticVars.instance.Init();  
		TG_Statistic.instance.InitCurrent();
	}
}
