/*
 * Builds the level-select buttons on the first ShowGrid call and reuses them afterwards. Each show
 * re-enables the buttons up to the level saved in SaveManager. A click sets GameManager's level,
 * gives the cube and UI that level's start-door colour at once through ColorManager, tells
 * UIManager, and hides the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level select: one button per level, those up to the saved level usable.
/// </summary>
public class LevelsGrid : MonoBehaviour
{
    public Button buttonPrefab;
    public Transform grid;

    private List<Button> buttons = new List<Button>();

    public void ShowGrid()
    {
        if (buttons.Count == 0)
        {
            CreateButtons();
        }

        int savedLevel = SaveManager.Instance.GetCubeState().Level;
        for (int i = 0; i < buttons.Count; i++)
        {
            // Buttons with an index up to and including the saved level are usable; a saved level
            // of 2 enables buttons 0, 1 and 2.
            buttons[i].interactable = i <= savedLevel;
        }

        grid.gameObject.SetActive(true);
        UIManager.instance.ToggleLevelsGridButton(true);
    }

    public void HideGrid()
    {
        grid.gameObject.SetActive(false);
        UIManager.instance.ToggleLevelsGridButton(true);
    }

    void CreateButtons()
    {
        for (int i = 0; i < GameManager.instance.levelsCount; i++)
        {
            // This per-iteration copy is what the click lambda captures; capturing the shared loop
            // variable i would make every button report levelsCount.
            int level = i;
            Button button = Instantiate(buttonPrefab, grid);
            button.name = "Level " + (level + 1);
            button.GetComponentInChildren<Text>(true).text = (level + 1).ToString();
            button.onClick.AddListener(() => OnLevelButtonClick(level));
            buttons.Add(button);
        }
    }

    void OnLevelButtonClick(int level)
    {
        GameManager.instance.LevelNumber = level;
        // Passing true makes the colour apply at once, with no fade, recolour sound or
        // BatteryPickedUpEvent.
        ColorManager.instance.SetCurrentColor(ColorManager.instance.GetStartDoorColor(level), true);
        UIManager.instance.OnHideLevelsGrid();
        HideGrid();
    }
}
