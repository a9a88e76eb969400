// Stand-in for the outside GYControls library's close button, which no package registry serves:
// a small control that draws a close cross; its Click is the inherited one.
using System.Drawing;
using System.Windows.Forms;

namespace GYControls.Controls
{
    public class CloseButton : Control
    {
        public CloseButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            Cursor = Cursors.Hand;
        }

        /// <summary>Set by the designer code.</summary>
        public bool Enable { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int margin = 4;
            using (var pen = new Pen(Color.DimGray, 2))
            {
                e.Graphics.DrawLine(pen, margin, margin, Width - margin, Height - margin);
                e.Graphics.DrawLine(pen, Width - margin, margin, margin, Height - margin);
            }
        }
    }
}
