namespace Syrevo
{
    partial class ColorPicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxPenColor = new System.Windows.Forms.PictureBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.pictureBoxBackGround = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPenColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackGround)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxPenColor
            // 
            this.pictureBoxPenColor.BackColor = System.Drawing.Color.White;
            this.pictureBoxPenColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxPenColor.Location = new System.Drawing.Point(2, 2);
            this.pictureBoxPenColor.Name = "pictureBoxPenColor";
            this.pictureBoxPenColor.Size = new System.Drawing.Size(23, 23);
            this.pictureBoxPenColor.TabIndex = 1;
            this.pictureBoxPenColor.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxPenColor, "Pen color");
            this.pictureBoxPenColor.Click += new System.EventHandler(this.pictureBoxPenColor_Click);
            // 
            // pictureBoxBackGround
            // 
            this.pictureBoxBackGround.BackColor = System.Drawing.Color.White;
            this.pictureBoxBackGround.Location = new System.Drawing.Point(8, 8);
            this.pictureBoxBackGround.Name = "pictureBoxBackGround";
            this.pictureBoxBackGround.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxBackGround.TabIndex = 2;
            this.pictureBoxBackGround.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxBackGround, "Background color ");
            this.pictureBoxBackGround.Click += new System.EventHandler(this.pictureBoxBackGround_Click);
            // 
            // ColorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxPenColor);
            this.Controls.Add(this.pictureBoxBackGround);
            this.Name = "ColorPicker";
            this.Size = new System.Drawing.Size(258, 38);
            this.toolTip1.SetToolTip(this, "Double click to edit color.\r\nColor is persistent.");
            this.Load += new System.EventHandler(this.ColorPicker_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPenColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackGround)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxPenColor;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pictureBoxBackGround;
    }
}
