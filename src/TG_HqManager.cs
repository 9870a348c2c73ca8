using UnityEngine;

/// <summary>
/// The headquarters: hero training, item shop, buildings, power-up center and bank. Their data
/// are settings held here, and what changes is saved with the progress (TG_DataFunction).
/// </summary>
public class TG_HqManager : MonoBehaviour
{
	public static TG_HqManager instance;

	/// <summary>
	/// Set when a hero's training ends; the main menu shows the headquarters badge until the
	/// headquarters are opened.
	/// </summary>
	public bool isNewEvent;

	public TG_HqManagerTraining trainingManger = new TG_HqManagerTraining();

	public TG_HqManagerItemShop itemShopManager = new TG_HqManagerItemShop();

	public TG_HqManagerBuilding buildingManager = new TG_HqManagerBuilding();

	public TG_HqManagerPowerup powerupManager = new TG_HqManagerPowerup();

	public TG_HqManagerBank bankManager = new TG_HqManagerBank();

	[Header("HeadquarterScene only")]
	public TG_HqScreenCanvas hqScreenCanvas;

	// Set by ShowBank outside the headquarters, so the bank opens once the scene is there.
	private static bool showBankOnLoad;

	private void Awake()
	{
		if (instance != null)
		{
			Object.Destroy(instance);
		}
		instance = this;
	}

	private void Start()
	{
		trainingManger.Init();
	}

	/// <summary>
	/// Training timers count down in real time, also while the game is paused.
	/// </summary>
	private void Update()
	{
		trainingManger.CountDown(Time.unscaledDeltaTime);
		if (showBankOnLoad && hqScreenCanvas != null)
		{
			showBankOnLoad = false;
			hqScreenCanvas.ShowPanel("Bank");
		}
	}

	/// <summary>
	/// Opens the "Bank" panel of the headquarters, going to HeadquarterScene first when called
	/// from another scene (the gatcha's bank button).
	/// </summary>
	public void ShowBank()
	{
		TG_SoundManager.instance.PlayClickSound();
		if (hqScreenCanvas != null)
		{
			hqScreenCanvas.ShowPanel("Bank");
		}
		else
		{
			showBankOnLoad = true;
			TG_Transition.instance.sceneName = "HeadquarterScene";
			TG_Transition.instance.FadeIn();
		}
	}

	/// <summary>
	/// Takes a price from the wallet (coins for PriceType.COIN, gems otherwise); false, taking
	/// nothing, when it is short.
	/// </summary>
	public static bool Pay(PriceType priceType, int price)
	{
		if (priceType == PriceType.COIN)
		{
			if (TG_Statistic.instance.coinWallet < price)
			{
				return false;
			}
			TG_Statistic.instance.coinWallet -= price;
		}
		else
		{
			if (TG_Statistic.instance.gem < price)
			{
				return false;
			}
			TG_Statistic.instance.gem -= price;
		}
		return true;
	}
}
