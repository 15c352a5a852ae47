using UnityEngine;

namespace UI
{
    /// <summary>
    /// A UI element that takes the current colour (UIManager recolours its children through it).
    /// </summary>
    public interface IRecolorable
    {
        void ApplyColor(Color color);
    }
}
