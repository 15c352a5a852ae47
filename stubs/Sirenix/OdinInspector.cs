// Stand-in for Sirenix Odin Inspector: the inspector button attributes (attributes only).
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, ButtonSizes size)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonGroupAttribute : Attribute
    {
        public ButtonGroupAttribute(string group = "_DefaultGroup", float order = 0)
        {
        }
    }
}
