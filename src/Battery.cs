/*
 * Pickup that, on the cube's first entry, adds its charge in the cell's colour to the cube and
 * makes that colour current. It then hides its mesh and light and deactivates itself one second
 * later. It never refuses movement onto its cell.
 */
using System.Linq;
using UnityEngine;

public class Battery : MonoBehaviour, IMazeCell
{
    public Animator rechargeAnim;
    public SpriteRenderer rechargeSprite;
    private Animator animator;
    private int rechargeHash = Animator.StringToHash("recharge");
    private bool pickedUp;
    public MazeCell cell;
    public MeshRenderer meshRenderer;
    [SerializeField] private MeshFilter meshFilter;
    public Light light;
    public int charge = 100;
    

    private void Awake()
    {
        meshFilter = GetComponentInChildren<MeshFilter>();
    }

    public bool AskToMoveHere()
    {
        return true;
    }

    public bool CanMoveHere()
    {
        return true;
    }

    /// <summary>
    /// pickedUp makes the effect one-shot, so a re-entry during the one-second delay before Hide
    /// does nothing.
    /// </summary>
    public void OnCubeCome()
    {
        if (!pickedUp)
        {
            GameManager.instance.cube.AddCharge(charge,cell.cellColor);
            ColorManager.instance.SetCurrentColor(cell.cellColor, false);
            pickedUp = true;
            GetComponentInChildren<MeshRenderer>().enabled = false;
            GetComponentInChildren<Light>().enabled = false;
            // When the saved InfinityCount flag is set, the recharge animation is skipped, but the
            // charge is still added.
            if (!SaveManager.Instance.InfinityCount)
            {
                rechargeAnim.SetTrigger(rechargeHash);
            }
            Invoke(nameof(Hide), 1f);
        }
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateColor(Color color)
    {
        rechargeSprite.color = color;
       
        var mesh = meshFilter.mesh;
        // SetColors needs exactly one colour per vertex, so the list is sized by vertexCount.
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
