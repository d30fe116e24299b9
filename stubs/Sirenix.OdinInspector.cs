// Stand-in for Sirenix.OdinInspector (an editor inspector package): the attributes the scripts carry.
// They only change how the editor draws a field and do nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Small }

    public enum TitleAlignments { Left }

    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size)
        {
        }
    }

    public sealed class PropertyTooltipAttribute : Attribute
    {
        public PropertyTooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName, bool expanded = false, int order = 0)
        {
        }
    }

    public sealed class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, string subtitle, TitleAlignments alignment, bool horizontalLine, bool bold)
        {
        }
    }

    public sealed class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string message)
        {
        }
    }

    public sealed class ReadOnlyAttribute : Attribute
    {
    }
}
