using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks a graphic between its own colour and changeColor every interval (unscaled), while started.
/// </summary>
public class TG_ChangeColorInstant : MonoBehaviour {
	public Color changeColor = Color.red;
	public float interval = 0.2f;

	private Graphic graphic;
	private Color normalColor;
	private bool running;
	private bool changed;
	private float counter;

	// The gatcha starts and stops the effect before the object has first woken, so the graphic is
	// taken on first use.
	void Init(){
		if (graphic != null) return;
		graphic = GetComponent<Graphic>();
		normalColor = graphic.color;
	}

	void Update(){
		if (!running) return;
		counter += Time.unscaledDeltaTime;
		if (counter >= interval) {
			counter = 0;
			changed = !changed;
			graphic.color = changed ? changeColor : normalColor;
		}
	}

	public void StartEffect(){
		Init();
		running = true;
		counter = 0;
	}

	public void StopEffect(){
		Init();
		running = false;
		changed = false;
		graphic.color = normalColor;
	}
}
