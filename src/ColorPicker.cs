/*
 * Shows a palette of colour swatches beside a pen-colour box and a background-colour box, and
 * writes the chosen colour into Configuration.Instance. On Load the palette is read from Color.dat
 * under Configuration.DataPath or, when there is no file or the read gives null, filled from the
 * built-in defaults, and one 16-pixel PictureBox is built per entry. A single click applies a
 * swatch to whichever target is active. A double click opens the colour dialog, rewrites that
 * swatch and saves the whole list back to Color.dat. Both paths end by raising OnColorChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Syrevo
{
    public partial class ColorPicker :UserControl
    {
        public delegate void ColorChangedHandler();
        /// <summary>
        /// Raised after a swatch click or a confirmed dialog edit has changed the pen or background
        /// colour in Configuration.Instance; it carries no arguments, so listeners read the new
        /// colour from the configuration.
        /// </summary>
        public event ColorChangedHandler OnColorChanged;

        Color[] defaultColors = {
            Color.Black,Color.White,
            Color.Gray,Color.LightGray,
            Color.DarkRed,Color.Red,
            Color.GreenYellow, Color.Yellow,
            Color.DarkGreen, Color.LightGreen,
            Color.DarkCyan,Color.Cyan,
            Color.DarkBlue,Color.Blue,
            Color.DeepPink, Color.Pink,
            Color.Goldenrod,Color.Gold ,
            Color.SaddleBrown ,Color.Brown ,
            Color.DarkOrange, Color.LightSalmon ,
            Color.DarkViolet ,Color.Violet ,
            Color.SlateBlue ,Color.SlateGray ,
            Color.Olive ,Color.BurlyWood };
        /// <summary>
        /// Palette in display order; each swatch's Name holds its index in this list, and the
        /// double-click handler uses it to write edited colours back.
        /// </summary>
        List<Color> ColorList;

        public ColorPicker()
        {
            InitializeComponent();
        }

        void LoadColor()
        {
            if (File.Exists(Configuration.DataPath+"/Color.dat"))
            {
                ColorList = (List<Color>)Utility.TDeSerialize(Configuration.DataPath+"/Color.dat");
            }
            // Covers both a missing file and a deserialised result that came back null, since the
            // cast above lets a null through.
            if(ColorList ==null)
            {
                ColorList = new List<Color>();
                ColorList.AddRange(defaultColors);
            }
            for (int i = 0; i < ColorList.Count; i++)
            {
                PictureBox onePicture = new PictureBox();
                onePicture.BorderStyle = BorderStyle.Fixed3D;
                onePicture.Name = i.ToString();
                onePicture.BackColor = ColorList[i];
                onePicture.Size = new Size(16, 16);
                // Entries are laid out in pairs per column: even indexes sit on the top row at y 3
                // and odd ones below at y 19, each column 16 pixels right of the last starting at
                // x 34; index 5 lands at x 34 + 2*16 = 66 on the bottom row.
                onePicture.Location = new Point(34 + (i / 2) * 16, 3);
                onePicture.Click += oneColorBox_Click;
                onePicture.DoubleClick += oneColorBox_DoubleClick;
                this.Controls.Add(onePicture);

                onePicture = new PictureBox();
                onePicture.Location = new Point(34 + (i / 2) * 16, 19);
                // Advances to the odd entry of the pair, so each loop pass builds two swatches and
                // the for increment then moves to the next column.
                i++;
                onePicture.BorderStyle = BorderStyle.Fixed3D;
                onePicture.Name = i.ToString();
                onePicture.BackColor = ColorList[i];
                onePicture.Size = new Size(16, 16);
                onePicture.Click += oneColorBox_Click;
                onePicture.DoubleClick += oneColorBox_DoubleClick;
                this.Controls.Add(onePicture);
            }
            
            // The indicator boxes start from the stored configuration, not from the palette.
            pictureBoxPenColor.BackColor = Configuration.Instance.SelectionInfo.PenColor;
            pictureBoxBackGround.BackColor = Configuration.Instance.BackgroundColor;
        }

        private void oneColorBox_Click(object sender, EventArgs e)
        {
            // The background box's FixedSingle border doubles as the mode flag: its click handler
            // sets it and the pen box's click clears it, so with the designer's default of None
            // the swatches start out changing the pen colour.
            if (pictureBoxBackGround.BorderStyle == BorderStyle.FixedSingle)
            {
                Configuration.Instance.BackgroundColor = ((PictureBox)sender).BackColor;
                pictureBoxBackGround.BackColor = Configuration.Instance.BackgroundColor;
            }
            else
            {
                Configuration.Instance.SelectionInfo.PenColor = ((PictureBox)sender).BackColor;
                pictureBoxPenColor.BackColor = Configuration.Instance.SelectionInfo.PenColor;
            }
            if (OnColorChanged != null)
            {
                OnColorChanged();
            }
        }
        private void oneColorBox_DoubleClick(object sender, EventArgs e)
        {
            // The dialog opens on the current pen colour in either mode.
            colorDialog1.Color = Configuration.Instance.SelectionInfo.PenColor;
            colorDialog1.FullOpen = true;

            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                if (pictureBoxBackGround.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    Configuration.Instance.BackgroundColor = colorDialog1.Color;
                    pictureBoxBackGround.BackColor = colorDialog1.Color;
                }
                else
                {
                    Configuration.Instance.SelectionInfo.PenColor = colorDialog1.Color;
                    pictureBoxPenColor.BackColor = colorDialog1.Color;
                }
                ((PictureBox)sender).BackColor = colorDialog1.Color;
                // Swatch Names are the decimal list indexes assigned in LoadColor, so parsing one
                // finds the entry to overwrite.
                ColorList[int.Parse(((PictureBox)sender).Name)] = colorDialog1.Color;
                colorDialog1.Dispose();

                // The full list is saved on every edit, so the next LoadColor shows the edited
                // swatches.
                Utility.TSerialize(ColorList, Configuration.DataPath+"/Color.dat");

                if (OnColorChanged != null)
                {
                    OnColorChanged();
                }               
            }            
        }
        
        private void ColorPicker_Load(object sender, EventArgs e)
        {
            // Swatches are built on Load rather than in the constructor, so they exist only once
            // the control has loaded.
            LoadColor();
        }        
       
        private void pictureBoxPenColor_Click(object sender, EventArgs e)
        {
            pictureBoxBackGround.BorderStyle = BorderStyle.None;
        }

        private void pictureBoxBackGround_Click(object sender, EventArgs e)
        {
            pictureBoxBackGround.BorderStyle = BorderStyle.FixedSingle;
        }
    }
}
