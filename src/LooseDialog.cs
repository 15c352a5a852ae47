using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the lose dialog: the batteries button's counter and use, and the move aside for the store.
/// </summary>
public class LooseDialog : MonoBehaviour
{
    private int asideHash = Animator.StringToHash("loose_dialog_aside");
    private int backHash = Animator.StringToHash("loose_dialog_back");

    void Start()
    {
        UIManager.instance.UpdateEnergyGameOverEvent += OnUpdateEnergy;
        UIManager.instance.BatteryButtonClickEvent += OnBatteryButtonClick;
    }

    // Writes the energy count on the button; a battery can be used while energy is left.
    bool OnUpdateEnergy(RectTransform batteriesButton)
    {
        batteriesButton.GetComponentInChildren<Text>(true).text = SaveManager.Instance.EnergyCount.ToString();

        return SaveManager.Instance.InfinityCount || SaveManager.Instance.EnergyCount > 0;
    }

    void OnBatteryButtonClick(RectTransform batteryButton)
    {
        if (!SaveManager.Instance.InfinityCount)
        {
            SaveManager.Instance.EnergyCount--;
        }
    }

    public void OnClickStore(Animator animator, bool storeVisible)
    {
        animator.ResetTrigger(storeVisible ? backHash : asideHash);
        animator.SetTrigger(storeVisible ? asideHash : backHash);
    }
}
