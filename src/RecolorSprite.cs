/*
 * Applies colors to this object's Image through ApplyColor. When selectable is true, incoming
 * colors are ignored until the sprite is selected, and SetSelected switches it between the
 * ColorManager's current color and stockColor.
 */
using UnityEngine;
using UI;
using UnityEngine.UI;

public class RecolorSprite : MonoBehaviour, IRecolorable {
	private Image image;

	[Tooltip("Recolor over ColorManager on start or only on select?")]
	public bool selectable = false;
	private bool selected = false;
	public Color stockColor = Color.white;

	void Start () {
		image = GetComponent<Image>();
	}

	public void ApplyColor(Color color) {
		if (!selectable) {
			SetColor (color);
		} else if (selectable && selected) {
			SetColor (color);
		}
	}

	/// <summary>
	/// Looks the Image up again if Start has not run yet, and does nothing on an object without an
	/// Image.
	/// </summary>
	void SetColor(Color color) {
		if (image == null) {
			image = GetComponent<Image>();
		}

		if (image != null) {
			image.color = color;
		}
	}

	void UpdateColor() {
		SetColor (
			selected ? ColorManager.instance.GetCurrentColor() : stockColor
		);
	}

	public void SetSelected(bool isSelected) {
		if (selectable) {
			selected = isSelected;
			UpdateColor ();
		}
	}
}
