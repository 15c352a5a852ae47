using UnityEngine;

public class PurchaseButtonLayout : MonoBehaviour {
    public RectTransform noads, div, price;

	// Use this for initialization
	void Start () {
        noads.gameObject.SetActive(false);

        Vector2 pos = div.anchoredPosition;
        pos.y = 33;
        div.anchoredPosition = pos;
        
        pos = price.anchoredPosition;
        pos.y = -117;
        price.anchoredPosition = pos;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
