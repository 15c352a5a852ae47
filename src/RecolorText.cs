/*
 * Applies each color passed to ApplyColor to this object's Text, if it has one.
 */
using UnityEngine;
using UI;
using UnityEngine.UI;

public class RecolorText : MonoBehaviour, IRecolorable {
	private Text text;

	void Start () {
		text = GetComponent<Text> ();
	}

	public void ApplyColor(Color color) {
		if (text == null) {
			text = GetComponent<Text>();
		}

		if (text != null) {
			text.color = color;
		}
	}
}
