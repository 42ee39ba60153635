/*
 * Runs the main window. The current colour can come from a screen pick by the eyedropper, a row
 * chosen in the list, or the colour dialog, and its diffuse and ambient values appear in read-only
 * boxes. On Load the palette list reads the .dat file named after the executable. After that it
 * talks to the form only through events: it asks for copies of the current colour to fill rows,
 * reports selections and colour edits, and reports whether it holds unsaved changes. That modified
 * state drives the title mark, the guide text and the save prompt on closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LorreLix.controls;
using LorreLix.Properties;
using ZenlaLor.Form;
using ZenlaLor.MMD;
using ZenlaLor.Util;

namespace LorreLix
{
    /// <summary>
    /// The main window: picks a colour from the screen, shows it as MMD material values and keeps
    /// the palette file next to the program.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Three places, so an ambient of 0.49 shows as "0.490".
        /// </summary>
        private const string FMT_VALUE = "0.000";
        private const string EXT_PALETTE = ".dat";

        /// <summary>
        /// Only clones of this value ever reach the list, and rows reach it only as clones, so the
        /// shown colour and a row never share an instance.
        /// </summary>
        private MMDColor mcCurrent;
        /// <summary>
        /// Mirrors the last state the list reported through onModifyParameter. It starts false, so
        /// closing an untouched palette asks nothing.
        /// </summary>
        private bool bModified = false;
        private LayoutMan lm;

        private IContainer components;
        private UCColorPicker ucColorPicker;
        private UCColorList ucColorList;
        private ToolTip ttPicker;
        private Label lbCurrent;
        private Label lbColor;
        private Button btAdd;
        private Label lbR;
        private Label lbG;
        private Label lbB;
        private Label lbDiffuse;
        private TextBox tbDiffuseR;
        private TextBox tbDiffuseG;
        private TextBox tbDiffuseB;
        private Label lbAmbient;
        private TextBox tbAmbientR;
        private TextBox tbAmbientG;
        private TextBox tbAmbientB;
        private Label lbGuide;

        public Form1()
        {
            InitializeComponent();

            // The tooltip goes on the eyedropper's labels too, since they cover the control.
            ttPicker.SetToolTip(ucColorPicker, Resources.TT_MSG1);
            foreach (Control c in ucColorPicker.Controls)
                ttPicker.SetToolTip(c, Resources.TT_MSG1);

            // Starts from white so the boxes show values before anything is picked: every channel
            // reads 0.844 diffuse and 0.490 ambient.
            mcCurrent = ColorCalc.toMMDColor(Color.White);
            showColor();

            // The layout keeps the bounds the designer gave, so it is made before any resize.
            lm = new LayoutMan(this);
            lm.addComponent(ucColorList);
            lm.addComponent(btAdd);
            lm.addComponent(lbGuide);

            Load += new EventHandler(Form1_Load);
            Resize += new EventHandler(Form1_Resize);
            FormClosing += new FormClosingEventHandler(Form1_FormClosing);

            ucColorPicker.onColorSelectStart += new UCColorPicker.ColorPickerUI(ucColorPicker_onColorSelectStart);
            ucColorPicker.onColorSelectEnd += new UCColorPicker.ColorSelected(ucColorPicker_onColorSelectEnd);
            btAdd.Click += new EventHandler(btAdd_Click);
            // Inserting and replacing rows take their colour from this handler, so without it
            // replace leaves the list as it was.
            ucColorList.onDemandColor += new UCColorList.MMDColorNeeds(ucColorList_onDemandColor);
            ucColorList.onSelectColor += new UCColorList.SelectColor(ucColorList_onSelectColor);
            ucColorList.onChangeColor += new UCColorList.SelectColor(ucColorList_onChangeColor);
            ucColorList.onModifyParameter += new UCColorList.ModifyParameter(ucColorList_onModifyParameter);
        }

        /// <summary>
        /// Runs after the list's own Load, which makes the columns that the headers and the rows
        /// need.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            ucColorList.setMenuText(new string[] {
                Resources.UI_TEXT9,
                Resources.UI_TEXT10,
                Resources.UI_TEXT11,
                Resources.UI_TEXT12,
                Resources.UI_TEXT13,
                Resources.UI_TEXT14,
                Resources.UI_TEXT15 });
            ucColorList.Columns[0].HeaderText = Resources.UI_TEXT16;
            ucColorList.Columns[1].HeaderText = Resources.UI_TEXT17;
            ucColorList.Columns[2].HeaderText = Resources.UI_TEXT18;

            // The palette is <exe dir>/<exe name>.dat.
            EnvironmentParams eparam = new EnvironmentParams();
            // Reading happens here rather than in the constructor, so the rows are filled once the
            // list's columns exist. For example, app.exe reads app.dat beside it.
            ucColorList.loadList(new ListLoader(Path.Combine(eparam.getMyDirectory(), eparam.getMyName(false) + EXT_PALETTE)));
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Each call works from the bounds recorded when lm was built. Growing the window by
            // 100 × 60 grows the list by the same, moves the button 100 right, and moves the guide
            // 60 down while widening it by 100.
            lm.resizeBy(this, ucColorList, ExpandDir.BOTH);
            lm.moveBy(this, btAdd, KeepDir.RIGHT, KeepDir.TOP);
            lm.resizeBy(this, lbGuide, ExpandDir.H);
            lm.moveBy(this, lbGuide, KeepDir.LEFT, KeepDir.BOTTOM);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With no unsaved changes reported there is nothing to lose, so the window closes
            // without asking.
            if (!bModified) return;
            // Yes saves and lets the close go on, No closes without saving, and Cancel keeps the
            // window open through e.Cancel.
            switch (MessageBox.Show(this, Resources.MSG_CONFIRM1, Resources.UI_TEXT1, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    ucColorList.storeAll(null);
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        private void ucColorPicker_onColorSelectStart()
        {
            lbGuide.Text = Resources.MSG_GUIDE2;
        }

        private void ucColorPicker_onColorSelectEnd(Color c)
        {
            // For example, a pick of (255, 128, 0) shows diffuse 0.844, 0.424, 0.000 and ambient
            // 0.490, 0.246, 0.000.
            mcCurrent = ColorCalc.toMMDColor(c);
            showColor();
            lbGuide.Text = Resources.MSG_GUIDE3;
        }

        /// <summary>
        /// The list keeps what it is given, so it gets a copy and the current colour stays apart.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            lbGuide.Text = Resources.MSG_GUIDE4;
            ucColorList.addRow((MMDColor)mcCurrent.Clone());
        }

        private MMDColor ucColorList_onDemandColor()
        {
            lbGuide.Text = Resources.MSG_GUIDE9;
            // Each request gets a fresh clone, so two rows filled from the same current colour
            // stay separate objects.
            return (MMDColor)mcCurrent.Clone();
        }

        private void ucColorList_onSelectColor(MMDColor mc)
        {
            // Cloned so that a later colour change on that row, which edits the row's object in
            // place, does not alter the current colour.
            mcCurrent = (MMDColor)mc.Clone();
            showColor();
            lbGuide.Text = Resources.MSG_GUIDE5;
        }

        /// <summary>
        /// Changes mc in place; the list repaints the row from it afterwards.
        /// </summary>
        private void ucColorList_onChangeColor(MMDColor mc)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = mc.toColor();
                // A cancelled dialog leaves mc and the guide text untouched.
                if (cd.ShowDialog(this) != DialogResult.OK) return;
                // Copying into mc, rather than assigning a new object to the parameter, is what
                // reaches the object the list holds; an assignment would stay local to this
                // method.
                mc.copyFrom(ColorCalc.toMMDColor(cd.Color));
            }
            lbGuide.Text = Resources.MSG_GUIDE6;
        }

        /// <summary>
        /// The first change tells how to keep it; later ones leave the guide of the action itself.
        /// </summary>
        private void ucColorList_onModifyParameter(bool modified)
        {
            // bModified is read here before it is overwritten below; in the other order the
            // first-change guide would never show.
            if (!modified)
                lbGuide.Text = Resources.MSG_GUIDE8;
            else if (!bModified)
                lbGuide.Text = Resources.MSG_GUIDE7;
            bModified = modified;
            // The mark is appended to the plain title, so clearing it restores exactly the initial
            // title.
            Text = Resources.UI_TEXT1 + (modified ? Resources.UI_TEXT2 : "");
        }

        private void showColor()
        {
            // The swatch converts the material values back; for a picked (255, 128, 0) this gives
            // the same colour.
            lbColor.BackColor = mcCurrent.toColor();
            tbDiffuseR.Text = mcCurrent.diffuse.r.ToString(FMT_VALUE);
            tbDiffuseG.Text = mcCurrent.diffuse.g.ToString(FMT_VALUE);
            tbDiffuseB.Text = mcCurrent.diffuse.b.ToString(FMT_VALUE);
            tbAmbientR.Text = mcCurrent.ambient.r.ToString(FMT_VALUE);
            tbAmbientG.Text = mcCurrent.ambient.g.ToString(FMT_VALUE);
            tbAmbientB.Text = mcCurrent.ambient.b.ToString(FMT_VALUE);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-made layout. The value boxes are read-only, and these bounds are the base that
        /// lm records for later resizing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ucColorPicker = new LorreLix.controls.UCColorPicker();
            this.ucColorList = new LorreLix.controls.UCColorList();
            this.ttPicker = new System.Windows.Forms.ToolTip(this.components);
            this.lbCurrent = new System.Windows.Forms.Label();
            this.lbColor = new System.Windows.Forms.Label();
            this.btAdd = new System.Windows.Forms.Button();
            this.lbR = new System.Windows.Forms.Label();
            this.lbG = new System.Windows.Forms.Label();
            this.lbB = new System.Windows.Forms.Label();
            this.lbDiffuse = new System.Windows.Forms.Label();
            this.tbDiffuseR = new System.Windows.Forms.TextBox();
            this.tbDiffuseG = new System.Windows.Forms.TextBox();
            this.tbDiffuseB = new System.Windows.Forms.TextBox();
            this.lbAmbient = new System.Windows.Forms.Label();
            this.tbAmbientR = new System.Windows.Forms.TextBox();
            this.tbAmbientG = new System.Windows.Forms.TextBox();
            this.tbAmbientB = new System.Windows.Forms.TextBox();
            this.lbGuide = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ucColorPicker
            // 
            this.ucColorPicker.Location = new System.Drawing.Point(12, 12);
            this.ucColorPicker.Name = "ucColorPicker";
            this.ucColorPicker.Size = new System.Drawing.Size(64, 32);
            this.ucColorPicker.TabIndex = 0;
            // 
            // lbCurrent
            // 
            this.lbCurrent.Location = new System.Drawing.Point(84, 22);
            this.lbCurrent.Name = "lbCurrent";
            this.lbCurrent.Size = new System.Drawing.Size(60, 12);
            this.lbCurrent.TabIndex = 1;
            this.lbCurrent.Text = global::LorreLix.Properties.Resources.UI_TEXT19;
            this.lbCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbColor
            // 
            this.lbColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbColor.Location = new System.Drawing.Point(150, 12);
            this.lbColor.Name = "lbColor";
            this.lbColor.Size = new System.Drawing.Size(32, 32);
            this.lbColor.TabIndex = 2;
            // 
            // btAdd
            // 
            this.btAdd.Location = new System.Drawing.Point(213, 12);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(75, 32);
            this.btAdd.TabIndex = 3;
            this.btAdd.Text = global::LorreLix.Properties.Resources.UI_TEXT3;
            this.btAdd.UseVisualStyleBackColor = true;
            // 
            // lbR
            // 
            this.lbR.Location = new System.Drawing.Point(70, 52);
            this.lbR.Name = "lbR";
            this.lbR.Size = new System.Drawing.Size(64, 12);
            this.lbR.TabIndex = 4;
            this.lbR.Text = global::LorreLix.Properties.Resources.UI_TEXT6;
            this.lbR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbG
            // 
            this.lbG.Location = new System.Drawing.Point(142, 52);
            this.lbG.Name = "lbG";
            this.lbG.Size = new System.Drawing.Size(64, 12);
            this.lbG.TabIndex = 5;
            this.lbG.Text = global::LorreLix.Properties.Resources.UI_TEXT7;
            this.lbG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbB
            // 
            this.lbB.Location = new System.Drawing.Point(214, 52);
            this.lbB.Name = "lbB";
            this.lbB.Size = new System.Drawing.Size(64, 12);
            this.lbB.TabIndex = 6;
            this.lbB.Text = global::LorreLix.Properties.Resources.UI_TEXT8;
            this.lbB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbDiffuse
            // 
            this.lbDiffuse.Location = new System.Drawing.Point(12, 70);
            this.lbDiffuse.Name = "lbDiffuse";
            this.lbDiffuse.Size = new System.Drawing.Size(56, 12);
            this.lbDiffuse.TabIndex = 7;
            this.lbDiffuse.Text = global::LorreLix.Properties.Resources.UI_TEXT4;
            // 
            // tbDiffuseR
            // 
            this.tbDiffuseR.Location = new System.Drawing.Point(70, 67);
            this.tbDiffuseR.Name = "tbDiffuseR";
            this.tbDiffuseR.ReadOnly = true;
            this.tbDiffuseR.Size = new System.Drawing.Size(64, 19);
            this.tbDiffuseR.TabIndex = 8;
            // 
            // tbDiffuseG
            // 
            this.tbDiffuseG.Location = new System.Drawing.Point(142, 67);
            this.tbDiffuseG.Name = "tbDiffuseG";
            this.tbDiffuseG.ReadOnly = true;
            this.tbDiffuseG.Size = new System.Drawing.Size(64, 19);
            this.tbDiffuseG.TabIndex = 9;
            // 
            // tbDiffuseB
            // 
            this.tbDiffuseB.Location = new System.Drawing.Point(214, 67);
            this.tbDiffuseB.Name = "tbDiffuseB";
            this.tbDiffuseB.ReadOnly = true;
            this.tbDiffuseB.Size = new System.Drawing.Size(64, 19);
            this.tbDiffuseB.TabIndex = 10;
            // 
            // lbAmbient
            // 
            this.lbAmbient.Location = new System.Drawing.Point(12, 95);
            this.lbAmbient.Name = "lbAmbient";
            this.lbAmbient.Size = new System.Drawing.Size(56, 12);
            this.lbAmbient.TabIndex = 11;
            this.lbAmbient.Text = global::LorreLix.Properties.Resources.UI_TEXT5;
            // 
            // tbAmbientR
            // 
            this.tbAmbientR.Location = new System.Drawing.Point(70, 92);
            this.tbAmbientR.Name = "tbAmbientR";
            this.tbAmbientR.ReadOnly = true;
            this.tbAmbientR.Size = new System.Drawing.Size(64, 19);
            this.tbAmbientR.TabIndex = 12;
            // 
            // tbAmbientG
            // 
            this.tbAmbientG.Location = new System.Drawing.Point(142, 92);
            this.tbAmbientG.Name = "tbAmbientG";
            this.tbAmbientG.ReadOnly = true;
            this.tbAmbientG.Size = new System.Drawing.Size(64, 19);
            this.tbAmbientG.TabIndex = 13;
            // 
            // tbAmbientB
            // 
            this.tbAmbientB.Location = new System.Drawing.Point(214, 92);
            this.tbAmbientB.Name = "tbAmbientB";
            this.tbAmbientB.ReadOnly = true;
            this.tbAmbientB.Size = new System.Drawing.Size(64, 19);
            this.tbAmbientB.TabIndex = 14;
            // 
            // ucColorList
            // 
            this.ucColorList.Location = new System.Drawing.Point(12, 122);
            this.ucColorList.Name = "ucColorList";
            this.ucColorList.Size = new System.Drawing.Size(276, 220);
            this.ucColorList.TabIndex = 15;
            // 
            // lbGuide
            // 
            this.lbGuide.Location = new System.Drawing.Point(12, 348);
            this.lbGuide.Name = "lbGuide";
            this.lbGuide.Size = new System.Drawing.Size(276, 36);
            this.lbGuide.TabIndex = 16;
            this.lbGuide.Text = global::LorreLix.Properties.Resources.MSG_GUIDE1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 392);
            this.Controls.Add(this.lbGuide);
            this.Controls.Add(this.ucColorList);
            this.Controls.Add(this.tbAmbientB);
            this.Controls.Add(this.tbAmbientG);
            this.Controls.Add(this.tbAmbientR);
            this.Controls.Add(this.lbAmbient);
            this.Controls.Add(this.tbDiffuseB);
            this.Controls.Add(this.tbDiffuseG);
            this.Controls.Add(this.tbDiffuseR);
            this.Controls.Add(this.lbDiffuse);
            this.Controls.Add(this.lbB);
            this.Controls.Add(this.lbG);
            this.Controls.Add(this.lbR);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lbColor);
            this.Controls.Add(this.lbCurrent);
            this.Controls.Add(this.ucColorPicker);
            this.Name = "Form1";
            this.Text = global::LorreLix.Properties.Resources.UI_TEXT1;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
