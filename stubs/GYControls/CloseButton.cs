// Stand-in for the outside GYControls library's close button, which no package registry serves:
// a small control that draws a close cross; its Click is the inherited one.
using System.Drawing;
using System.Windows.Forms;

namespace GYControls.Controls
{
    public class CloseButton : Control
    {
        bool enable;

        public CloseButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            Cursor = Cursors.Hand;
        }

        /// <summary>Draws the cross in red when true, in grey otherwise.</summary>
        public bool Enable
        {
            get { return enable; }
            set { enable = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int margin = 4;
            using (var pen = new Pen(enable ? Color.Red : Color.DimGray, 2))
            {
                e.Graphics.DrawLine(pen, margin, margin, Width - margin, Height - margin);
                e.Graphics.DrawLine(pen, Width - margin, margin, margin, Height - margin);
            }
        }
    }
}
