using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the leaderboard: rank, name, score and picture.
/// </summary>
public class TG_LeaderboardItem : MonoBehaviour {
	public Text rankText;
	public Text nameText;
	public Text scoreText;
	public Image playerImage;

	/// <summary>
	/// The player's own row is red, the others white.
	/// </summary>
	public void ChangeColor(Color color){
		rankText.color = color;
		nameText.color = color;
		scoreText.color = color;
	}
}
