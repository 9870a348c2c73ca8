using UnityEngine;

public class TG_TriggerPreciseBody : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Coin")
		{
			TG_Coin component = other.gameObject.GetComponent<TG_Coin>();
			// Any collider tagged Coin must carry TG_Coin, or this throws.
			component.coinSave = true;
		}
	}
}
