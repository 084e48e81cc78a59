/*
 * Builds the main window and turns menu, toolbar and colour picker actions into calls on the
 * canvas, the open Sketch and the shared Configuration settings. Most commands first call
 * canvas.NewTool, which places any shape, floating piece or open text on the layer, so undo,
 * saving and file changes act on finished work. Selection commands switch to the Cut tool and call
 * TCPaint.FullLayer before handing off to the canvas's tool. fileName holds the path of the open
 * sketch, and AskSave stands between a modified sketch and New, Open or closing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syrevo
{
    /// <summary>
    /// The main window: the File and Edit menus, the tools, pen width, transparency and font, the
    /// colour picker and the canvas.
    /// </summary>
    class Form1 : Form
    {
        /// <summary>
        /// The tools by shape name; "Cut" is the Select tool.
        /// </summary>
        static readonly string[] toolNames = { "Cut", "Text", "Pencil", "Line", "Rect", "FilledRect",
            "Ellipse", "FilledEllipse", "RoundRect", "FilledRoundRect", "Polygon", "FilledPolygon",
            "Curve", "CCurve", "FilledCCurve" };
        /// <summary>
        /// Save offers only the sketch format, since it writes the whole Sketch through
        /// Utility.TSerialize.
        /// </summary>
        const string sketchFilter = "Syrevo sketch (*.syv)|*.syv";
        /// <summary>
        /// Open sends a .syv path to the sketch reader and any other path, these image types
        /// included, to Image.FromFile.
        /// </summary>
        const string openFilter = "Sketches and images|*.syv;*.png;*.jpg;*.jpeg;*.bmp;*.gif";

        TCPaint canvas = new TCPaint();
        ColorPicker colorPicker = new ColorPicker();
        ToolStrip toolBar = new ToolStrip();
        ToolStripComboBox penWidthBox = new ToolStripComboBox();
        ToolStripButton transparentButton = new ToolStripButton("Transparent");
        ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
        /// <summary>
        /// Marks the end of the recent-file items; FillRecentFiles removes everything from index 5
        /// up to it and inserts the new list in front of it.
        /// </summary>
        ToolStripSeparator recentFilesEnd = new ToolStripSeparator();
        /// <summary>
        /// Path of the open sketch; null after New or after opening an image, so Save then asks for
        /// a path.
        /// </summary>
        string fileName;

        public Form1()
        {
            Text = "Syrevo";
            Size = new Size(900, 700);

            MenuStrip menu = new MenuStrip();
            // The order matters: New, Open, Save, Save As and the separator fill indices 0 to 4,
            // so recentFilesEnd starts at index 5, where FillRecentFiles expects the recent files
            // to begin.
            fileMenu.DropDownItems.AddRange(new ToolStripItem[] {
                Item("&New", Keys.Control | Keys.N, delegate { NewSketch(); }),
                Item("&Open...", Keys.Control | Keys.O, delegate { Open(null); }),
                Item("&Save", Keys.Control | Keys.S, delegate { Save(fileName); }),
                Item("Save &As...", Keys.None, delegate { Save(null); }),
                new ToolStripSeparator(),
                recentFilesEnd,
                Item("E&xit", Keys.None, delegate { Close(); }) });
            // The list is rebuilt on each opening, so it shows the latest FilesMRU.
            fileMenu.DropDownOpening += delegate { FillRecentFiles(); };
            ToolStripMenuItem editMenu = new ToolStripMenuItem("&Edit");
            editMenu.DropDownItems.AddRange(new ToolStripItem[] {
                Item("&Undo", Keys.Control | Keys.Z, delegate { Undo(); }),
                Item("&Redo", Keys.Control | Keys.Y, delegate { Redo(); }),
                new ToolStripSeparator(),
                Item("Cu&t", Keys.Control | Keys.X, delegate { CutToCB(); }),
                Item("&Copy", Keys.Control | Keys.C, delegate { CopyToCB(); }),
                Item("&Paste", Keys.Control | Keys.V, delegate { Paste(ClipboardImage()); }),
                Item("&Delete", Keys.Delete, delegate { Delete(); }),
                Item("Select &All", Keys.Control | Keys.A, delegate { SelectAll(); }) });
            menu.Items.Add(fileMenu);
            menu.Items.Add(editMenu);
            MainMenuStrip = menu;

            toolBar.LayoutStyle = ToolStripLayoutStyle.Flow;
            foreach (string toolName in toolNames)
            {
                // Name keeps the shape name, which ChooseTool looks buttons up by, while Cut shows
                // the text Select.
                ToolStripButton toolButton = new ToolStripButton(toolName == "Cut" ? "Select" : toolName);
                toolButton.Name = toolName;
                // The button is declared inside the loop, so each delegate reads its own button's
                // name.
                toolButton.Click += delegate { ChooseTool(toolButton.Name); };
                toolBar.Items.Add(toolButton);
            }
            toolBar.Items.Add(new ToolStripSeparator());
            toolBar.Items.Add(new ToolStripLabel("Pen width"));
            // DropDownList allows only the listed widths, so the float.Parse below always gets one
            // of these strings.
            penWidthBox.DropDownStyle = ComboBoxStyle.DropDownList;
            penWidthBox.Items.AddRange(new object[] { "1", "2", "3", "5", "8", "12" });
            penWidthBox.SelectedItem = Configuration.Instance.SelectionInfo.PenWidth.ToString();
            penWidthBox.SelectedIndexChanged += delegate
            {
                Configuration.Instance.SelectionInfo.PenWidth = float.Parse((string)penWidthBox.SelectedItem);
            };
            toolBar.Items.Add(penWidthBox);
            transparentButton.CheckOnClick = true;
            // Checked is set before the handler is attached, so showing the stored value does not
            // call SetTransparency.
            transparentButton.Checked = Configuration.Instance.SelectionInfo.Transparent;
            transparentButton.CheckedChanged += delegate { SetTransparency(transparentButton.Checked); };
            toolBar.Items.Add(transparentButton);
            toolBar.Items.Add(new ToolStripButton("Font...", null, delegate { ChooseFont(); }));

            colorPicker.Dock = DockStyle.Top;
            colorPicker.OnColorChanged += ColorChanged;

            StrokeEditor.Instance.TheHolder = canvas;
            // SetClientSize sets the drawable area; the canvas's OnSizeChanged then sizes the
            // layer to match.
            canvas.SetClientSize(new Size(640, 400));
            canvas.BackColor = Configuration.Instance.BackgroundColor;
            Panel canvasPanel = new Panel();
            canvasPanel.Dock = DockStyle.Fill;
            // AutoScroll lets a canvas larger than the window be scrolled, with the workspace
            // colour around a smaller one.
            canvasPanel.AutoScroll = true;
            canvasPanel.BackColor = SystemColors.AppWorkspace;
            canvasPanel.Controls.Add(canvas);

            // Docked controls are laid out from the last added, so the menu takes the top, the
            // toolbar and colour picker stack under it and the panel fills the rest.
            Controls.Add(canvasPanel);
            Controls.Add(colorPicker);
            Controls.Add(toolBar);
            Controls.Add(menu);

            // Until a font is chosen, the window's own font stands in.
            if (Configuration.Instance.TheFont == null)
                Configuration.Instance.TheFont = Font;
            // Makes the stored tool live and checks its button, as a click on it would.
            ChooseTool(Configuration.Instance.SelectionInfo.CurrentShape);

            Load += delegate { Configuration.Instance.LoadFormData(this); };
            // Closing goes on, and the window settings are stored, only when AskSave returns true;
            // Cancel in the message box or in the save dialog keeps the window open.
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (AskSave())
                    Configuration.Instance.PersistFormData(this);
                else
                    e.Cancel = true;
            };
        }

        /// <summary>
        /// Keys.None leaves the item without a shortcut.
        /// </summary>
        static ToolStripMenuItem Item(string text, Keys shortcut, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onClick);
            item.ShortcutKeys = shortcut;
            return item;
        }

        /// <summary>
        /// Lists the recent files, newest first, between the two separators of the File menu.
        /// </summary>
        void FillRecentFiles()
        {
            // They start after New, Open, Save, Save As and a separator, at index 5.
            while (fileMenu.DropDownItems[5] != recentFilesEnd)
                fileMenu.DropDownItems.RemoveAt(5);
            // number is both the label shown and the insert offset: the first file goes to index
            // 5, the second to 6, so three files fill 5 to 7 in FilesMRU's order and push
            // recentFilesEnd to 8.
            int number = 0;
            foreach (string filePath in Configuration.Instance.FilesMRU)
            {
                // A copy for each pass, so each item's delegate opens its own path.
                string recentPath = filePath;
                number++;
                fileMenu.DropDownItems.Insert(4 + number, Item(number + " " + recentPath, Keys.None, delegate { Open(recentPath); }));
            }
            // With no recent files the second separator is hidden, so two separators do not show
            // together.
            recentFilesEnd.Visible = number > 0;
        }

        /// <summary>
        /// Only the chosen tool's button ends up checked. NewTool then places the previous tool's
        /// work before the new tool goes live, so switching tools also commits pending work.
        /// </summary>
        internal void ChooseTool(string toolName)
        {
            Configuration.Instance.SelectionInfo.CurrentShape = toolName;
            foreach (string oneName in toolNames)
                ((ToolStripButton)toolBar.Items[oneName]).Checked = oneName == toolName;
            canvas.NewTool();
        }

        /// <summary>
        /// The shared setting covers tools made later; the live tool, if any, takes it at once, and
        /// the repaint shows the change.
        /// </summary>
        internal void SetTransparency(bool transparent)
        {
            Configuration.Instance.SelectionInfo.Transparent = transparent;
            if (canvas.Tool != null)
                canvas.Tool.SetTransparency(transparent);
            canvas.Invalidate();
        }

        void ChooseFont()
        {
            using (FontDialog fontDialog = new FontDialog())
            {
                // The dialog opens on the current font; Cancel leaves it as it is.
                fontDialog.Font = Configuration.Instance.TheFont;
                if (fontDialog.ShowDialog() == DialogResult.OK)
                    SetFont(fontDialog.Font);
            }
        }

        internal void SetFont(Font theFont)
        {
            Configuration.Instance.TheFont = theFont;
            TextEditer theText = canvas.Tool as TextEditer;
            if (theText != null)
                theText.TheFont = theFont;
        }

        /// <summary>
        /// Reads the colours from Configuration: the canvas background always follows, and a live
        /// text tool also takes the pen and background colours.
        /// </summary>
        internal void ColorChanged()
        {
            canvas.BackColor = Configuration.Instance.BackgroundColor;
            TextEditer theText = canvas.Tool as TextEditer;
            if (theText != null)
            {
                theText.TheColor = Configuration.Instance.SelectionInfo.PenColor;
                theText.BackColor = Configuration.Instance.BackgroundColor;
            }
            canvas.Invalidate();
        }

        internal void Undo()
        {
            // NewTool places any shape, piece or text in progress first, so Undo acts on a
            // finished stroke, which may be the one this call has just placed.
            canvas.NewTool();
            Sketch.Instance.CurrentLayer.Undo();
            canvas.Invalidate();
        }

        internal void Redo()
        {
            // As in Undo, work in progress is placed before the step is redone.
            canvas.NewTool();
            Sketch.Instance.CurrentLayer.Redo();
            canvas.Invalidate();
        }

        /// <summary>
        /// With a drawing tool, removes the shape that holds the handles; with a selection, its
        /// pixels.
        /// </summary>
        internal void Delete()
        {
            // Tool is null for the plain shape tools, and Editing means the last shape still has
            // its handles; these are dropped before its stroke is removed. With neither case, such
            // as a Cut tool with no rectangle yet, nothing changes.
            if (canvas.Tool == null && canvas.Editing)
            {
                canvas.DropHandles();
                Sketch.Instance.CurrentLayer.DeleteStroke();
            }
            else if (canvas.HasSelection)
            {
                // FullLayer makes the layer give every stroke up to the current one, the image the
                // selection works on.
                TCPaint.FullLayer();
                canvas.Tool.Delete();
                EndSelect();
            }
            canvas.Invalidate();
        }

        internal void CutToCB()
        {
            if (canvas.HasSelection)
            {
                TCPaint.FullLayer();
                canvas.Tool.CutToCB();
                // A floating piece is dropped after the cut; a rectangle selection stays live.
                EndSelect();
            }
            canvas.Invalidate();
        }

        internal void CopyToCB()
        {
            // Copying changes nothing on the layer, so no repaint follows.
            if (canvas.HasSelection)
            {
                TCPaint.FullLayer();
                canvas.Tool.CopyToCB();
            }
        }

        /// <summary>
        /// A floating piece that was deleted is on the layer already, so it is dropped, not placed.
        /// </summary>
        void EndSelect()
        {
            // Setting Tool to null first keeps NewTool's PlaceWork from placing the piece again;
            // NewTool then makes the chosen shape's tool live. A CuttingState is left as it is.
            if (canvas.Tool is SelectState)
            {
                canvas.Tool = null;
                canvas.NewTool();
            }
        }

        /// <summary>
        /// The image on the clipboard, or null. Under Mono the clipboard holds the image that Copy
        /// has disposed since, and reading it back throws.
        /// </summary>
        static Image ClipboardImage()
        {
            // Clipboard.GetImage also gives null when the clipboard has no image, and Paste then
            // does nothing.
            try
            {
                return Clipboard.GetImage();
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        internal void Paste(Image theImage)
        {
            if (theImage == null)
                return;
            // ChooseTool places earlier work and checks Select; its new CuttingState is then
            // replaced by a piece that holds the image.
            ChooseTool("Cut");
            TCPaint.FullLayer();
            canvas.Tool = new SelectState(theImage);
        }

        internal void SelectAll()
        {
            ChooseTool("Cut");
            TCPaint.FullLayer();
            // canvas.Tool here is the CuttingState that ChooseTool made; its SelectAll gives the
            // tool covering the whole drawable area.
            canvas.Tool = canvas.Tool.SelectAll(canvas.GetClientWidth(), canvas.GetClientHeight());
        }

        /// <summary>
        /// Asks whether to save a changed sketch; false when the user cancels.
        /// </summary>
        bool AskSave()
        {
            // Work in progress is placed first, so it is part of what gets saved.
            canvas.NewTool();
            if (!Sketch.Instance.Modified)
                return true;
            DialogResult answer = MessageBox.Show("Save the changes to the sketch?", Text, MessageBoxButtons.YesNoCancel);
            if (answer == DialogResult.Cancel)
                return false;
            // No goes on without saving; Yes saves to fileName, and with a null fileName the save
            // dialog opens, where Cancel makes this return false.
            return answer == DialogResult.No || Save(fileName);
        }

        internal void NewSketch()
        {
            if (!AskSave())
                return;
            // A new sketch keeps the current canvas size and has no path until it is saved.
            fileName = null;
            ShowSketch(NewSketch(canvas.GetClientSize()));
        }

        static Sketch NewSketch(Size size)
        {
            Sketch theSketch = new Sketch();
            theSketch.CurrentLayer.Width = size.Width;
            theSketch.CurrentLayer.Height = size.Height;
            return theSketch;
        }

        void ShowSketch(Sketch theSketch)
        {
            // The outgoing layer is disposed before the instance is replaced.
            Sketch.Instance.CurrentLayer.Dispose();
            Sketch.Instance = theSketch;
            // A sketch just made or opened starts unmodified, whatever was stored with it.
            theSketch.Modified = false;
            // The canvas takes the layer's size; for a 120x80 image the drawable area becomes
            // 120x80.
            canvas.SetClientSize(new Size(theSketch.CurrentLayer.Width, theSketch.CurrentLayer.Height));
            canvas.NewTool();
        }

        /// <summary>
        /// Saves to the path, or to one chosen in a dialog when it is null; false when none is
        /// chosen.
        /// </summary>
        internal bool Save(string path)
        {
            // Places open work, such as text still in its box, so it is saved with the sketch.
            canvas.NewTool();
            if (path == null)
            {
                using (SaveFileDialog saveDialog = new SaveFileDialog())
                {
                    saveDialog.Filter = sketchFilter;
                    if (saveDialog.ShowDialog() != DialogResult.OK)
                        return false;
                    path = saveDialog.FileName;
                }
            }
            // Cleared before serializing, so the file stores the sketch as unmodified.
            Sketch.Instance.Modified = false;
            Utility.TSerialize(Sketch.Instance, path);
            fileName = path;
            Configuration.Instance.AddFileName(path);
            return true;
        }

        /// <summary>
        /// Opens a sketch, or an image onto a new sketch of its size; the path is chosen in a
        /// dialog when it is null.
        /// </summary>
        internal void Open(string path)
        {
            // The question about unsaved changes comes before the file dialog; cancelling either
            // leaves the current sketch open.
            if (!AskSave())
                return;
            if (path == null)
            {
                using (OpenFileDialog openDialog = new OpenFileDialog())
                {
                    openDialog.Filter = openFilter;
                    if (openDialog.ShowDialog() != DialogResult.OK)
                        return;
                    path = openDialog.FileName;
                }
            }
            // Compared in lower case, so .SYV counts too; any other extension, or none, goes to
            // the image branch.
            if (Path.GetExtension(path).ToLower() == ".syv")
            {
                // Null both when the file cannot be read and when it holds something other than a
                // Sketch.
                Sketch theSketch = Utility.TDeSerialize(path) as Sketch;
                if (theSketch == null)
                {
                    MessageBox.Show("Cannot open " + path, Text);
                    return;
                }
                fileName = path;
                ShowSketch(theSketch);
            }
            else
            {
                Image theImage;
                try
                {
                    // Any failure to load, a missing file or one that is not an image, shows the
                    // same message.
                    theImage = Image.FromFile(path);
                }
                catch (Exception)
                {
                    MessageBox.Show("Cannot open " + path, Text);
                    return;
                }
                // An image has no sketch file, so the next Save asks for a path.
                fileName = null;
                ShowSketch(NewSketch(theImage.Size));
                ChooseTool("Cut");
                // The image becomes a floating piece on the blank sketch, placed on the layer when
                // the tool next changes.
                canvas.Tool = new SelectState(theImage, true);
                // Disposing also releases the file, which Image.FromFile keeps open while the
                // image lives.
                theImage.Dispose();
            }
            // Reached only when a file was opened; each early return above skips it.
            Configuration.Instance.AddFileName(path);
        }
    }
}
