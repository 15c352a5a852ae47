/*
 * Drives the store screen. ShowStore passes the counter Text to ShowStoreEvent listeners,
 * refreshes prices and button states, plays a staggered entry animation over the Animators and
 * logs an analytics event, while HideStore plays the exit animation. Purchase and restore clicks
 * are logged and handed to PurchaseManager, and the Say methods show localized messages through
 * the root Animator. purchaseButtons and purchasePrices are matched by index: index 0 is tied to
 * NoAds and the last index to InfinityCount.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Firebase.Analytics;
using SmartLocalization;
using UI;

public class StoreUI : MonoBehaviour {
	public Text counter, thanksText;

	private Animator animator;

	/// <summary>
	/// GetComponentsInChildren includes any Animator on this object itself as well as those on its
	/// children.
	/// </summary>
	private Animator[] animators;
	/// <summary>
	/// Kept so that a new show or hide can stop the run still in progress.
	/// </summary>
	private IEnumerator animationCoroutine;
	public Button[] purchaseButtons;
	public Text[] purchasePrices;

	private int inHash = Animator.StringToHash("button_in");
	private int outHash = Animator.StringToHash("button_out");
	private int thanksHash = Animator.StringToHash("say_thanks");
	private int updateCounterHash = Animator.StringToHash("update_counter");
	/// <summary>
	/// The value UpdateBatteriesCounterEvent writes into counter; it is set by OnPurchaseFinished.
	/// </summary>
	private string batteriesValue = "0";
	// Use this for initialization
	void Start () {
		animators = GetComponentsInChildren<Animator>();
		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// When direction is true, button_in is played after a one second delay; when false, button_out
	/// is played at once. Each animator is triggered 0.1 s after the previous one, so with 5
	/// animators the last trigger comes 0.4 s after the first.
	/// </summary>
	IEnumerator AnimateGrid(bool direction) {
		WaitForSeconds wait = new WaitForSeconds (0.1f);

		if (direction) {
		  yield return new WaitForSeconds(1f);
		}

		for (int i = 0; i < animators.Length; i++) {
			// Clears the opposite trigger so that one left pending by an interrupted run cannot
			// fire after this one.
			animators[i].ResetTrigger(direction ? outHash: inHash);
			animators[i].SetTrigger(direction ? inHash : outHash);
			yield return wait;
		}
	}

	public delegate void ShowStoreDelegate(Text counter);
	public event ShowStoreDelegate ShowStoreEvent;

	public void ShowStore() {
		if (ShowStoreEvent != null) {
			ShowStoreEvent(counter);
		}

		UpdatePrices();
		UpdateStoreButtonsStates();
		StartAnimCoroutine(true);

		FirebaseAnalytics.LogEvent (
			FirebaseAnalytics.EventViewItemList,
			"Show store",
			"store"
		);
	}

	public void HideStore() {
		StartAnimCoroutine(false);
	}

	void StartAnimCoroutine(bool direction) {
		if (animationCoroutine != null) {
			StopCoroutine(animationCoroutine);
		}

		animationCoroutine = AnimateGrid(direction);
		StartCoroutine(animationCoroutine);
	}

	void AnimUpdateBatteriesCounter() {
		animator.SetTrigger(updateCounterHash);
	}

	void UpdateBatteriesCounterEvent() {
		UpdateBatteriesCounter(batteriesValue);
	}

	void SayThanks() {
		thanksText.text = LanguageManager.Instance.GetTextValue("Thanks");
		animator.SetTrigger(thanksHash);
	}

	public void SayNothingToRestore() {
		thanksText.text = LanguageManager.Instance.GetTextValue("RestoreFail");
		animator.SetTrigger(thanksHash);
	}

	public void SayRestored() {
		thanksText.text = LanguageManager.Instance.GetTextValue("Restored");
		animator.SetTrigger(thanksHash);
	}

	/// <summary>
	/// Refreshes the store for the new purchase and stores counterValue for
	/// UpdateBatteriesCounterEvent instead of writing it into counter directly.
	/// </summary>
	public void OnPurchaseFinished(String counterValue) {
		UIManager.instance.UpdateBatteriesCounter();
		AnimUpdateBatteriesCounter();
		UpdateStoreButtonsStates();
		UpdatePrices();
		SayThanks();
		batteriesValue = counterValue;
	}

	public void UpdateBatteriesCounter(string counterValue) {
		counter.text = counterValue;
	}

	public void OnClickButtonRestorePurchase() {
		FirebaseAnalytics.LogEvent (
			FirebaseAnalytics.EventEcommercePurchase,
			"Restore purchased click",
			"store"
		);
		PurchaseManager.Instance.TryToRestorePurchases();
	}

	public void OnClickButtonPurchase(String purchaseId) {
		FirebaseAnalytics.LogEvent (
			FirebaseAnalytics.EventEcommercePurchase,
			"Purchase " + purchaseId + " click",
			"store"
		);
		PurchaseManager.Instance.Buy(purchaseId);
	}

	/// <summary>
	/// Every button is disabled once InfinityCount is set, and the first one is also disabled when
	/// NoAds is set. Needs at least one button.
	/// </summary>
	public void UpdateStoreButtonsStates() {
		for (int i = 0; i < purchaseButtons.Length; i++) {
			purchaseButtons[i].interactable = !SaveManager.Instance.InfinityCount;
		}

		if (SaveManager.Instance.NoAds) {
			purchaseButtons[0].interactable = false;
		}
	}

	/// <summary>
	/// Prices are filled in only after PurchaseManager reports it is initialized; otherwise the
	/// existing texts stay. The first button's currency is used for every entry. Each
	/// purchasePrices Text gets the currency and its parent Text gets the price, so purchasePrices
	/// must be at least as long as purchaseButtons.
	/// </summary>
	public void UpdatePrices() {
		String localPrice = String.Empty;
		String currency = String.Empty;

		if (PurchaseManager.Instance.IsInitialized ()) {
			currency = PurchaseManager.Instance.GetCurrencyForItem(purchaseButtons[0].GetComponent<PurchaseButton>().purchaseID);

			for (int i = 0; i < purchaseButtons.Length; i++) {
				localPrice = PurchaseManager.Instance.GetPriceForItem(purchaseButtons[i].GetComponent<PurchaseButton>().purchaseID);

				purchasePrices[i].text = currency;
				purchasePrices[i].transform.parent.GetComponent<Text>().text = localPrice;
			}
		}

		// These labels overwrite the prices set above. With InfinityCount, only the last entry is
		// relabeled and the first keeps its price even if NoAds is set.
		if (SaveManager.Instance.InfinityCount) {
			purchasePrices[purchasePrices.Length - 1].text = LanguageManager.Instance.GetTextValue("Purchased");
			purchasePrices[purchasePrices.Length - 1].transform.parent.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Thanks");
		}

		if (SaveManager.Instance.NoAds && !SaveManager.Instance.InfinityCount) {
			purchasePrices[0].text = LanguageManager.Instance.GetTextValue("Purchased");
			purchasePrices[0].transform.parent.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Thanks");
		}
	}
}
