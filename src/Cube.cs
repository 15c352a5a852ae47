/*
 * Tracks the cube's energy and drives its light, shader, text and pickups from it. A move spends
 * one charge in MoveDone, and MoveFinished then checks for discharge and refreshes the text, so
 * the two are called in that order. Below half of maxCharge the lights dim along a curve, and at
 * zero the cube is marked discharged, game over is shown and the discharge trigger fires.
 * DischargeAnimFinish then hides the cube and raises GameOverEvent. AddCharge refills the cube,
 * and the recharging flag blocks discharge checks while the refill light animation runs. Restart
 * is hooked to the maze restart event and brings a discharged cube back through Resurrect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;

public class Cube : MonoBehaviour
{
    public int maxCharge = 100;
    public Light cubeLight;
    public Light chandelierLight;
    public int charge;
    public CellColorEnum color = CellColorEnum.Orange;
    public ParticleSystem crumbs;
    public SpriteRenderer lampIndicator;
    public TextMesh textEnergy;
    public bool discharged;

    private bool recharging;
    /// <summary>
    /// Reset to maxCharge / 2 in Start and Init(int), using integer division: 100 gives 50 and 7
    /// gives 3. Below it the lights dim, and AddCharge plays the refill animation.
    /// </summary>
    private int dischargeThreshold = 50;
    private float[] energyPositionZ = new float[] { -0.5f, 0 };
    private float[] energyScaleX = new float[] { 0, 1.55f };

    private Animator animator;
    private Material material;
    private Lantern lantern;

    [TooltipAttribute("Discharge light transition. X-axis = charge 0 to 1, y-axis = light intensity")]
    public AnimationCurve lightTransition = AnimationCurve.EaseInOut(0, 0, 50, 4);
    private float lightMaxIntensity = 4;

    private CubeControl cubeControl;

    /// <summary>
    /// The trigger names are hashed once here so Animator calls skip string lookups.
    /// </summary>
    private int dischargeHash = Animator.StringToHash("discharged");
    private int resurrectHash = Animator.StringToHash("resurrect");

    [SerializeField]
    public MeshFilter meshFilter;

    // Component awake.
    void Awake()
    {
        // Fetched in Awake so it is set before any ChangeColor animation reads its mesh.
        this.meshFilter = GetComponent<MeshFilter>();
    }

    // Component initialization.
    void Start()
    {
        animator = GetComponent<Animator>();
        // Renderer.material gives this renderer its own material instance, so _Charge changes
        // affect only this cube.
        material = GetComponent<MeshRenderer>().material;
        lantern = chandelierLight.GetComponent<Lantern>();
        cubeControl = GetComponent<CubeControl>();

        // Unsubscribed in OnDestroy, so a destroyed cube is never called on restart.
        GameManager.instance.MazeRestartEvent += Restart;
        dischargeThreshold = maxCharge / 2;

        // Init writes to material and both lights, so it must run after the lookups above.
        this.Init();
    }

    // Component destroyed.
    void OnDestroy()
    {
        GameManager.instance.MazeRestartEvent -= Restart;
    }

    // Initialization game event.
    public void OnGameStart()
    {
        this.Init();
        SetChargeIndicatorVisible(true, true);
        this.textEnergy.text = this.charge.ToString();
        cubeControl.OnStartGame();

        // In infinity mode the charge text set above is blanked, because charge never drops.
        if (SaveManager.Instance.InfinityCount) {
            textEnergy.text = string.Empty;
        }
    }

    // GameOver game event handler.
    public void OnGameOver()
    {
        SetChargeIndicatorVisible(false, true);
    }

    // Cube initialization.
    public void Init(int pInitialCharge)
    {
        // Sets a new maximum and then refills to it, so the threshold follows. For example, 40
        // gives threshold 20 and charge 40.
        this.maxCharge = pInitialCharge;
        dischargeThreshold = maxCharge / 2;
        Init();
    }

    public void Init()
    {
        this.charge = maxCharge;
        this.discharged = false;

        // The shader _Charge value runs from 0 (empty) to 1 (full). Elsewhere it is written as
        // intensity / lightMaxIntensity.
        this.material.SetFloat("_Charge", 1f);
        this.cubeLight.intensity = lightMaxIntensity;
        this.chandelierLight.enabled = true;
    }

    public void MoveDone()
    {
        // Only spends charge here. The discharge check waits for MoveFinished, so a move that
        // reaches 0 ends before game over.
        if (!SaveManager.Instance.InfinityCount) {
            this.charge -= 1;
        }
    }

    public void MoveFinished()
    {
        if (!SaveManager.Instance.InfinityCount) {
            CheckIsDischarged();
            UpdateChargeBar();
        }
    }

    private void CheckIsDischarged()
    {
        // Skipped once discharged, so game over fires only once, and while the refill animation
        // runs, so dimming does not overwrite its light values.
        if (!discharged && !recharging) {
            if (this.charge <= 0) {
                this.discharged = true;
                this.material.SetFloat("_Charge", 0);
                // Stops every coroutine on this component, including a running refill or colour
                // fade.
                StopAllCoroutines();
                UIManager.instance.ShowGameOver();
                cubeControl.OnGameOver();
                this.animator.SetTrigger(dischargeHash);
                this.chandelierLight.enabled = false;
            } else if (this.charge < dischargeThreshold) {
                // For example, with the default curve and charge 25, intensity is 2 and _Charge is
                // 2 / 4 = 0.5.
                float intensity = lightTransition.Evaluate(charge);
                cubeLight.intensity = intensity;
                lantern.ChangeIntensity(intensity);
                this.material.SetFloat("_Charge", intensity / lightMaxIntensity);
            }
        }
    }

    private void UpdateChargeBar()
    {
        if (this.textEnergy != null) {
            this.textEnergy.text = this.charge.ToString();

            // At zero or below the number is cleared rather than shown.
            if (charge <= 0) {
                textEnergy.text = string.Empty;
            }
        }
    }

    public void AddCharge(int pBatteryCapacity, CellColorEnum cellColor)
    {
        // The threshold is tested before adding. With max 100, charge 30 and a battery of 40, the
        // animation starts and charge ends at 70.
        if (this.charge < dischargeThreshold) {
            recharging = true;
            StartCoroutine(AnimateAddCharge());
        }

        this.charge += pBatteryCapacity;
        // A full-size battery always refills completely. Any other amount is capped at maxCharge
        // below.
        if (pBatteryCapacity == maxCharge) {
            this.charge = maxCharge;
        }

        if (this.charge > maxCharge) {
            this.charge = maxCharge;
        }

        UpdateChargeBar();
    }

    public void DischargeAnimFinish()
    {
        // GameManager is told first, then the cube's mesh, crumbs and lights are hidden, and
        // finally GameOverEvent subscribers are notified.
        GameManager.instance.GameOver();
        this.GetComponent<MeshRenderer>().enabled = false;
        this.crumbs.gameObject.SetActive(false);
        this.cubeLight.gameObject.SetActive(false);
        this.chandelierLight.enabled = false;
        if (GameOverEvent != null) {
            GameOverEvent();
        }
    }

    IEnumerator AnimateAddCharge()
    {
        float animTime = 3f;

        while (animTime > 0) {
            yield return new WaitForSeconds(Time.deltaTime);
            animTime -= Time.deltaTime;
            // The lerp factor deltaTime × remaining time shrinks as animTime runs out, so the
            // light approaches max more slowly near the end. At deltaTime 0.02 and animTime 2.98
            // the factor is about 0.06.
            float valuelight = Mathf.Lerp(cubeLight.intensity, lightMaxIntensity, Time.deltaTime * animTime);
            this.cubeLight.intensity = valuelight;
            lantern.ChangeIntensity(valuelight);
            this.material.SetFloat("_Charge", valuelight / lightMaxIntensity);
        }

        // Clearing this lets CheckIsDischarged run again.
        recharging = false;
    }

    public void Restart()
    {
        // The colour field takes the start door colour for the current level without the fade that
        // ChangeColor plays.
        this.color = ColorManager.instance.GetStartDoorColor(GameManager.instance.LevelNumber);

        this.Resurrect();
    }

    public void Resurrect()
    {
        this.GetComponent<MeshRenderer>().enabled = true;
        // A full refill, which also starts the light animation if charge was below the threshold.
        this.AddCharge(maxCharge, color);
        this.crumbs.gameObject.SetActive(true);
        this.cubeLight.gameObject.SetActive(true);
        GameManager.instance.OnRecharge();
        this.animator.SetTrigger(resurrectHash);
        // Cleared after the refill so discharge checks resume.
        this.discharged = false;

        UIManager.instance.OnPickUpLantern();
    }

    public void ChangeColor(CellColorEnum cellColor)
    {
        // The colour table is indexed by the enum's integer value.
        Color oldColor = ColorManager.instance.colors[(int)color];
        Color newColor = ColorManager.instance.colors[(int)cellColor];
        color = cellColor;
        // Crumb particles switch colour at once, while the lights, mesh and indicators fade over
        // the coroutine below.
        crumbs.startColor = newColor;
        StartCoroutine(ChangeColorAnim(oldColor, newColor));
    }

    IEnumerator ChangeColorAnim(Color oldColor, Color newColor)
    {
        float duration = 1;
        float elapsedTime = 0;

        int frameRate = 60;
        float frameDelay = 1 / (float)frameRate;

        float textEnergyAlpha = textEnergy.color.a;
        // MeshFilter.mesh gives this object its own mesh copy, so writing vertex colours does not
        // touch the shared asset.
        Mesh mesh = meshFilter.mesh;

        // About 60 steps of 1/60 s each, with elapsedTime / duration rising from 0 to 1.
        while (elapsedTime < duration) {
            yield return new WaitForSeconds(frameDelay);
            elapsedTime += frameDelay;

            Color animColor = Color.Lerp(oldColor, newColor, elapsedTime / duration);
            cubeLight.color = animColor;
            chandelierLight.color = animColor;

            List<Color> colors = Enumerable.Repeat(animColor, mesh.vertexCount).ToList();
            mesh.SetColors(colors);
            lampIndicator.color = animColor;

            // The text keeps its current alpha, so only its hue changes and its visibility stays
            // under SetChargeIndicatorVisible.
            animColor.a = textEnergyAlpha;
            textEnergy.color = animColor;
        }
    }

    public void SetChargeIndicatorVisible(bool isVisible, bool animated)
    {
        // The text renderer and lantern button switch at once. Only the alpha of the text and lamp
        // is faded.
        textEnergy.GetComponent<MeshRenderer>().enabled = isVisible;
        if (isVisible) {
            UIManager.instance.OnPickUpLantern();
        } else {
            UIManager.instance.HideLanternButton();
        }

        if (animated) {
            StartCoroutine(AnimateChargeIndicator(isVisible));
        } else {
            // Without animation the lamp takes the text's colour, with alpha set directly to 1 or
            // 0.
            Color animColor = textEnergy.color;
            animColor.a = isVisible ? 1 : 0;
            textEnergy.color = animColor;
            lampIndicator.color = animColor;
        }
    }

    IEnumerator AnimateChargeIndicator(bool isVisible)
    {
        float duration = 0.5f;
        float elapsedTime = 0;

        int frameRate = 60;
        float frameDelay = 1 / (float)frameRate;

        Color animColor = textEnergy.color;
        // Alpha is forced to the start value first, then lerped over 0.5 s in roughly 30 steps of
        // 1/60 s.
        float from = isVisible ? 0 : 1;
        float to = isVisible ? 1 : 0;
        animColor.a = from;
        textEnergy.color = animColor;
        lampIndicator.color = animColor;

        while (elapsedTime < duration) {
            yield return new WaitForSeconds(frameDelay);
            elapsedTime += frameDelay;
            animColor.a = Mathf.Lerp(from, to, elapsedTime / duration);
            textEnergy.color = animColor;
            lampIndicator.color = animColor;
        }
    }

    public bool PickUpBooster()
    {
        // If a booster is already active, a narration plays and false is returned with the boost
        // state unchanged.
        if (cubeControl.IsBoosted) {
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("BoosterAlreadyHave"));
            UIManager.instance.StartNarration();
            return false;
        }

        if (BoosterPickUpEvent != null) {
            BoosterPickUpEvent();
        }

        cubeControl.PickUpBooster();
        return true;
    }

    public void PickUpIlluminator()
    {
        // Only one illuminator can be held. Any stored count rejects the pickup with a narration.
        if (SaveManager.Instance.IlluminatorCount > 0) {
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("IlluminatorAlreadyHave"));
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("IlluminatorPickedUp2"));
            UIManager.instance.StartNarration();
            return;
        }

        if (IlluminatorPickedUpEvent != null) {
            IlluminatorPickedUpEvent();
        }

        SaveManager.Instance.IlluminatorCount++;
        UIManager.instance.OnPickUpLantern();

        if (SoundManager.instance != null) {
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.PickUp);
        }
    }

    public void IlluminatorTurnOn()
    {
        // With none stored this does nothing. Otherwise the event fires before the lantern turns
        // on and the count drops.
        if (SaveManager.Instance.IlluminatorCount == 0)
            return;

        if (IlluminatorTurnOnEvent != null) {
            IlluminatorTurnOnEvent();
        }

        lantern.TurnOn();
        SaveManager.Instance.IlluminatorCount--;
    }

    public delegate void IlluminatorPickedUpDelegate();
    public event IlluminatorPickedUpDelegate IlluminatorPickedUpEvent;

    public delegate void IlluminatorTurnOnDelegate();
    public event IlluminatorTurnOnDelegate IlluminatorTurnOnEvent;

    public delegate void BoosterPickUpDelegate();
    public event BoosterPickUpDelegate BoosterPickUpEvent;

    public delegate void GameOverDelegate();
    public event GameOverDelegate GameOverEvent;

    private void ApplyDamage()
    {
        // Each trigger hit costs 25, clamped at 0. A charge of 10 becomes 0, and the check below
        // then ends the game. This path runs in infinity mode too.
        charge -= 25;
        if (charge < 0) {
            charge = 0;
        }
        UpdateChargeBar();
        CheckIsDischarged();
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Any trigger collider entered counts as a hit and also halts the cube's movement.
        ApplyDamage();
        this.cubeControl.StopCube();
    }
}
