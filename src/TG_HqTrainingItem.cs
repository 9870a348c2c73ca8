using UnityEngine;
using UnityEngine.UI;

public class TG_HqTrainingItem : MonoBehaviour
{
	public string id;

	public Text nameText;

	public Image bgImage;

	public Image heroImage;

	public Image[] levelImage;

	public Text[] levelTimerText;

	[Header("Upgrade Button")]
	public Button UpgradeButton;

	public GameObject upgradePanel;

	public Text upgradeValueText;

	public GameObject instantPayPanel;

	public Text instantValueText;

	public Text maxText;

	/// <summary>
	/// Rows deactivate their contents when off camera and reactivate them when seen again; the row
	/// itself stays active, as an inactive object gets no visibility callbacks.
	/// </summary>
	private void OnBecameInvisible()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	private void OnBecameVisible()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
}
