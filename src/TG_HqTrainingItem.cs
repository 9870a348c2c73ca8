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
	/// Rows deactivate themselves when off camera and reactivate when seen again.
	/// </summary>
	private void OnBecameInvisible()
	{
		base.gameObject.SetActive(false);
	}

	private void OnBecameVisible()
	{
		base.gameObject.SetActive(true);
	}
}
