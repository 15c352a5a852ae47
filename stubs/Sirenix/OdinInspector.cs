// Stand-in for Sirenix Odin Inspector: the inspector button attributes (attributes only).
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small,
        Medium,
        Large,
        Gigantic
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonSizes Size;

        public ButtonAttribute(string name)
        {
            Name = name;
        }

        public ButtonAttribute(string name, ButtonSizes size)
        {
            Name = name;
            Size = size;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonGroupAttribute : Attribute
    {
        public string Group;
        public float Order;

        public ButtonGroupAttribute(string group = "_DefaultGroup", float order = 0)
        {
            Group = group;
            Order = order;
        }
    }
}
