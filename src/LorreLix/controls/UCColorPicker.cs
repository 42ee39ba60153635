/*
 * A screen color picker: pressing the mouse on either label starts a drag, and while it lasts each
 * mouse move copies a 32x32 block of the screen centred on the cursor into a cached bitmap. That
 * block is drawn into the left label as a preview, and its centre pixel becomes the right label's
 * background. Releasing the button raises the end event with that color. The bitmap and copy size
 * are created in Load and freed on Disposed, so they must exist before any drag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorreLix.controls {
    public class UCColorPicker : UserControl {
        private const int BM_WIDTH = 32;
        private const int BM_HEIGHT = 32;
        private System.ComponentModel.IContainer components;
        private Label lbCap;
        private Label lbCol;
        public delegate void ColorPickerUI();
        private ColorPickerUI colorSelectStartHandler;
        public event ColorPickerUI onColorSelectStart {
            add {
                colorSelectStartHandler += value;
            }
            remove {
                colorSelectStartHandler -= value;
            }
        }
        public delegate void ColorSelected(Color c);
        private ColorSelected colorSelectEndHandler;
        public event ColorSelected onColorSelectEnd {
            add {
                colorSelectEndHandler += value;
            }
            remove {
                colorSelectEndHandler -= value;
            }
        }
        private Size szDrag;
        private bool bDrag;
        private Bitmap bmBack;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lbCap = new System.Windows.Forms.Label();
            this.lbCol = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbCap
            // 
            this.lbCap.BackColor = System.Drawing.SystemColors.Control;
            this.lbCap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCap.Location = new System.Drawing.Point(0, 0);
            this.lbCap.Name = "lbCap";
            this.lbCap.Size = new System.Drawing.Size(32, 32);
            this.lbCap.TabIndex = 0;
            // 
            // lbCol
            // 
            this.lbCol.BackColor = System.Drawing.SystemColors.Control;
            this.lbCol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCol.Location = new System.Drawing.Point(33, 1);
            this.lbCol.Name = "lbCol";
            this.lbCol.Size = new System.Drawing.Size(30, 30);
            this.lbCol.TabIndex = 1;
            // 
            // UCColorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbCol);
            this.Controls.Add(this.lbCap);
            this.Name = "UCColorPicker";
            this.Size = new System.Drawing.Size(64, 32);
            this.ResumeLayout(false);

        }
        public UCColorPicker() {
            InitializeComponent();

            int i, w, h;
            Control[] c;

            // Splits the client area into two halves less a 4-pixel margin: with the designer's
            // 64x32 size, w = 30 and h = 28, so both labels become 28x26 at left 1 and 31.
            w = (ClientSize.Width - 4) / 2;
            h = ClientSize.Height - 4;

            c = new Control[] { lbCap, lbCol };

            for (i = 0; i < c.Length; ++i) {
                c[i].Top = 1;
                c[i].Left = (w * i) + 1;
                c[i].Width = w - 2;
                c[i].Height = h - 2;

                // Both labels share the same handlers, so a drag can start from either one.
                c[i].MouseDown += new MouseEventHandler(lbDrag_MouseDown);
                c[i].MouseMove += new MouseEventHandler(lbDrag_MouseMove);
                c[i].MouseUp += new MouseEventHandler(lbDrag_MouseUp);
            }

            Load += new EventHandler(UCColorPicker_Load);
            Disposed += new EventHandler(UCColorPicker_Disposed);
        }

        private void lbDrag_MouseDown(object sender, MouseEventArgs e) {
            bDrag = true;
            Cursor = Cursors.Cross;

            if (colorSelectStartHandler != null) {
                colorSelectStartHandler();
            }
        }
        private void lbDrag_MouseMove(object sender, MouseEventArgs e) {
            Graphics gBkgnd, gFrgnd;

            // Moves without a prior MouseDown are ignored.
            if (!bDrag) {
                return;
            }

            gBkgnd = Graphics.FromImage(bmBack);
            // Offsetting by half the bitmap size puts the cursor at the centre of the copied
            // block.
            gBkgnd.CopyFromScreen(Control.MousePosition.X - (BM_WIDTH / 2), Control.MousePosition.Y - (BM_HEIGHT / 2), 0, 0, szDrag, CopyPixelOperation.SourceCopy);
            gFrgnd = Graphics.FromHwnd(lbCap.Handle);
            gFrgnd.DrawImage(bmBack, 0, 0, BM_WIDTH, BM_HEIGHT);
            // Samples pixel (16,16), the one under the cursor.
            lbCol.BackColor = bmBack.GetPixel(BM_WIDTH / 2, BM_HEIGHT / 2);
            gBkgnd.Dispose();
            gFrgnd.Dispose();
        }
        private void lbDrag_MouseUp(object sender, MouseEventArgs e) {
            bDrag = false;
            Cursor = Cursors.Default;

            if (colorSelectEndHandler != null) {
                // Reports the last sampled color, or the label's existing color if the mouse never
                // moved.
                colorSelectEndHandler(lbCol.BackColor);
            }
        }

        private void UCColorPicker_Load(object sender, EventArgs e) {
            bmBack = new Bitmap(BM_WIDTH, BM_HEIGHT);
            szDrag = new Size(BM_WIDTH, BM_HEIGHT);
        }
        private void UCColorPicker_Disposed(object sender, EventArgs e) {
            if (bmBack != null) {
                bmBack.Dispose();
            }
        }
    }
}
