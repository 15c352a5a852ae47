/*
 * Illuminator pickup that calls the cube's PickUpIlluminator on every visit until it is consumed.
 * It removes itself only when the saved IlluminatorCount is zero or less.
 */
using System.Linq;
using UnityEngine;

public class Illuminator : MonoBehaviour, IMazeCell
{
    private bool pickedUp;
    public MazeCell cell;
    public MeshRenderer meshRenderer;
    [SerializeField] private MeshFilter meshFilter;
    public Light light;
    public Animator rechargeAnim;
    public SpriteRenderer sprite;
    private int rechargeHash = Animator.StringToHash("recharge");

    private void Awake()
    {
        meshFilter = GetComponentInChildren<MeshFilter>();
    }

    public bool CanMoveHere()
    {
        return true;
    }
    
    public bool AskToMoveHere()
    {
        return true;
    }
    public void OnCubeCome()
    {
        if (!pickedUp)
        {
            // With a positive count the pickup is not consumed: pickedUp stays false and the mesh
            // stays visible, so every later entry calls PickUpIlluminator again. At zero or below
            // it plays a sound, hides its mesh and light and deactivates after two seconds.
            if (SaveManager.Instance.IlluminatorCount <= 0)
            {
                SoundManager.instance.PlaySingle(AudioClipSfxEnum.PickUp);
                pickedUp = true;
                GetComponentInChildren<MeshRenderer>().enabled = false;
                GetComponentInChildren<Light>().enabled = false;
                rechargeAnim.SetTrigger(rechargeHash);
                Invoke(nameof(Hide), 2f);
            }
            // Runs in both cases, after the count has been checked.
            GameManager.instance.cube.PickUpIlluminator();
            
        }
    }
    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateColor(Color color)
    {
        sprite.color = color;
        var mesh = meshFilter.mesh;
        var colors = Enumerable.Repeat(color, mesh.vertexCount).ToList();

        mesh.SetColors(colors);
        
        light.color = color;
    }

    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }
    public CellType GetCellType()
    {
        return cell.cellType;
    }
}
