using UnityEngine;

public class TG_TriggerPreciseBody : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Coin")
		{
			TG_Coin coin = other.gameObject.GetComponent<TG_Coin>();
			// Any collider tagged Coin must carry TG_Coin, or this throws.
			coin.coinSave = true;
		}
		else if (other.tag == "PowerUp")
		{
			// The pickup is used up; it counts for the run and for all time, and the choice shows.
			other.gameObject.SetActive(false);
			TG_Statistic.instance.getPowerUpCurrent++;
			TG_Statistic.instance.getPowerUpTotal++;
			TG_PlayerManager.instance.ShowPowerUpUI();
		}
	}
}
