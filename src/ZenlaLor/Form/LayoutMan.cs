/*
 * Keeps child controls anchored as their parent resizes. It records each child's bounds and the
 * parent's bounds at setup, then places or sizes the child so its gap to the parent's right or
 * bottom edge stays as it was. Children are looked up by Name, so addComponent must run for each
 * child before moveBy or resizeBy.
 */
using System.Collections;
using System.Windows.Forms;

namespace ZenlaLor.Form
{
    public class LayoutMan
    {
        private Hashtable htComp;
        private System.Drawing.Rectangle rtParent;

        public LayoutMan(Control parent)
        {
            htComp = new Hashtable();
            rtParent = parent.Bounds;
        }

        ~LayoutMan()
        {
            htComp.Clear();
            htComp = null;
        }

        public void addComponent(Control ct)
        {
            // Hashtable.Add throws on a name that is already registered.
            htComp.Add(ct.Name, ct.Bounds);
        }

        public void moveBy(Control parent, Control child, KeepDir h, KeepDir v)
        {
            // An unregistered name returns null here, and the cast to Rectangle then throws.
            System.Drawing.Rectangle rt = (System.Drawing.Rectangle)htComp[child.Name];
            switch (h)
            {
                case KeepDir.RIGHT:
                    // Keeps the original right-side gap. Example: parent 400 wide and child Left
                    // 300; at parent width 500, Left = 500 - (400 - 300) = 400.
                    child.Left = parent.Width - (rtParent.Width - rt.Left);
                    break;
                case KeepDir.LEFT:
                    break;
                case KeepDir.BOTTOM:
                    break;
            }
            switch (v)
            {
                case KeepDir.TOP:
                    break;
                case KeepDir.RIGHT:
                    break;
                case KeepDir.BOTTOM:
                    child.Top = parent.Height - (rtParent.Height - rt.Top);
                    break;
                default:
                    break;
            }
        }

        public void resizeBy(Control parent, Control child, ExpandDir ed)
        {
            System.Drawing.Rectangle rt = (System.Drawing.Rectangle)htComp[child.Name];
            if (ed == ExpandDir.H || ed == ExpandDir.BOTH)
            {
                // The width grows or shrinks by exactly as much as the parent's width did.
                child.Width = parent.Width - (rtParent.Width - rt.Width);
            }
            if (ed == ExpandDir.V || ed == ExpandDir.BOTH)
            {
                child.Height = parent.Height - (rtParent.Height - rt.Height);
            }
        }
    }
}
