/*
 * Drives the real main window in-process and checks the results through the rendered canvas
 * pixels, the layer's current stroke and the stored settings. Each test gets its own temporary
 * settings folder; the constructor points Configuration's private statics at it before Start
 * builds and shows a Form1, and Dispose deletes it. Mouse input is raised by calling Control's
 * protected OnMouse handlers through reflection, so the canvas's overrides run as they do for a
 * real mouse. Configuration, Sketch and StrokeEditor keep shared static instances, so the assembly
 * turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Syrevo.Tests
{
    /// <summary>
    /// Each test starts the window on a new sketch, with its settings in a folder of its own, and
    /// works the canvas with the mouse events a user's mouse raises.
    /// </summary>
    public class SyrevoTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each test instance, so no test reads settings files that another test
        /// wrote.
        /// </summary>
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "syrevo-" + Guid.NewGuid());
        Form1 form;
        TCPaint canvas;

        /// <summary>
        /// The data path is set before Start, so the first Configuration read already uses the test
        /// folder.
        /// </summary>
        public SyrevoTests()
        {
            Directory.CreateDirectory(dataFolder);
            SetStatic(typeof(Configuration), "dataPath", dataFolder);
            SetStatic(typeof(Configuration), "pathConfig", null);
            Start();
        }

        /// <summary>
        /// The form is disposed before its folder is deleted.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dataFolder, true);
        }

        /// <summary>
        /// GetField finds only non-public static fields here; a wrong field name gives null, and
        /// the SetValue call then throws.
        /// </summary>
        static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// A new start of the program: the settings are read again.
        /// </summary>
        void Start()
        {
            // Clearing the instance makes the next Configuration.Instance read the settings again,
            // as a fresh program would.
            SetStatic(typeof(Configuration), "instance", null);
            SetStatic(typeof(Configuration), "persist", false);
            // Each start also gets an empty sketch, replacing whatever the previous window left.
            Sketch.Instance = new Sketch();
            form = new Form1();
            // Show raises Load, which applies the stored window settings.
            form.Show();
            // The Form1 constructor gave StrokeEditor the canvas, so it is taken from there.
            canvas = StrokeEditor.Instance.TheHolder;
        }

        static StrokeInfo Style
        {
            get { return Configuration.Instance.SelectionInfo; }
        }

        static Layer Layer
        {
            get { return Sketch.Instance.CurrentLayer; }
        }

        static void Raise(Control control, string handler, int x, int y, int clicks = 1)
        {
            // The method is looked up on Control but invoked on the given control, so an override
            // such as TCPaint's is the one that runs. The left button is always down and the wheel
            // delta is zero.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0) });
        }

        void Drag(int x1, int y1, int x2, int y2)
        {
            // Press, a move to the midpoint, a move to the end, then release: Drag(10, 10, 60, 10)
            // passes through (35, 10), which gives a pencil stroke a point in between.
            Raise(canvas, "OnMouseDown", x1, y1);
            Raise(canvas, "OnMouseMove", (x1 + x2) / 2, (y1 + y2) / 2);
            Raise(canvas, "OnMouseMove", x2, y2);
            Raise(canvas, "OnMouseUp", x2, y2);
        }

        /// <summary>
        /// No move between press and release. A double-click is a Click followed by Click(x, y, 2),
        /// whose press carries Clicks of 2.
        /// </summary>
        void Click(int x, int y, int clicks = 1)
        {
            Raise(canvas, "OnMouseDown", x, y, clicks);
            Raise(canvas, "OnMouseUp", x, y, clicks);
        }

        /// <summary>
        /// The canvas as the user sees it.
        /// </summary>
        Bitmap Shown()
        {
            // DrawToBitmap runs the canvas's painting, so the bitmap holds the layer, any shape in
            // progress, the live tool and the grip strips.
            Bitmap shown = new Bitmap(canvas.Width, canvas.Height);
            canvas.DrawToBitmap(shown, new Rectangle(0, 0, canvas.Width, canvas.Height));
            return shown;
        }

        static int Argb(Bitmap image, int x, int y)
        {
            // Colours are compared as ARGB integers because Color equality also compares names, so
            // Color.Red and the same colour read from a pixel would differ.
            return image.GetPixel(x, y).ToArgb();
        }

        static int CountOf(Bitmap image, Color color, Rectangle area)
        {
            // Counts pixels of exactly this colour; Right and Bottom are excluded, and edge pixels
            // in other shades are not counted.
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (image.GetPixel(x, y).ToArgb() == color.ToArgb())
                        count++;
            return count;
        }

        IEnumerable<PictureBox> Handles()
        {
            // The handles are the PictureBox children of the canvas.
            return canvas.Controls.OfType<PictureBox>();
        }

        [Fact]
        public void SettingsComeBackAtTheNextStart()
        {
            form.Location = new Point(40, 50);
            form.Size = new Size(700, 600);
            Configuration.Instance.BackgroundColor = Color.Red;
            form.SetFont(new Font(FontFamily.GenericSerif, 20));
            // Writes the palette file directly as 28 teal colours; after the restart the picker's
            // first swatch, named 0, shows teal.
            Utility.TSerialize(new List<Color>(Enumerable.Repeat(Color.Teal, 28)), dataFolder + "/Color.dat");
            // The sketch is unmodified, so AskSave returns true without asking, and FormClosing
            // stores the settings.
            form.Close();
            form.Dispose();

            Start();

            Assert.Equal(new Point(40, 50), form.Location);
            Assert.Equal(new Size(700, 600), form.Size);
            Assert.Equal(Color.Red.ToArgb(), canvas.BackColor.ToArgb());
            Assert.Equal(20, Configuration.Instance.TheFont.Size);
            Assert.Equal(Color.Teal, form.Controls.OfType<ColorPicker>().Single().Controls["0"].BackColor);
        }

        [Fact]
        public void UnreadableConfigGivesTheDefaults()
        {
            // BinaryFormatter cannot read this text, so TDeSerialize gives null and the start
            // falls back to the constructor's 900x700, full opacity and a white background.
            form.Dispose();
            File.WriteAllText(dataFolder + "/Config.dat", "not a saved configuration");

            Start();

            Assert.Equal(1.0, form.Opacity);
            Assert.Equal(new Size(900, 700), form.Size);
            Assert.Equal(Color.White, Configuration.Instance.BackgroundColor);
        }

        [Fact]
        public void ColourSwatchesSetThePenAndTheBackground()
        {
            ColorPicker picker = form.Controls.OfType<ColorPicker>().Single();
            form.ChooseTool("Text");
            Drag(10, 10, 200, 60);
            TCTextBox box = canvas.Controls.OfType<TCTextBox>().Single();

            // A click on the swatch named 5, which the assertions show is red: the pen and the
            // open text box both take it.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(picker.Controls["5"], new object[] { EventArgs.Empty });
            Assert.Equal(Color.Red.ToArgb(), Style.PenColor.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), box.ForeColor.ToArgb());

            // The background box switches the picker to the background colour, so swatch 7,
            // yellow, sets the canvas and text box background and leaves the red pen alone.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(picker.Controls["pictureBoxBackGround"], new object[] { EventArgs.Empty });
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(picker.Controls["7"], new object[] { EventArgs.Empty });
            Assert.Equal(Color.Yellow.ToArgb(), canvas.BackColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), box.BackColor.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), Style.PenColor.ToArgb());
        }

        [Fact]
        public void ShapesTakeThePenOfTheirTime()
        {
            // Each shape keeps the pen it was drawn with: the line stays red after the pen turns
            // blue, and at width 5 the line at y 200 covers y 202. The rectangle, dragged from
            // (100, 100) back to (50, 50), is filled at (75, 75).
            Style.PenColor = Color.Red;
            Style.PenWidth = 5;
            form.ChooseTool("Line");
            Drag(20, 200, 200, 200);
            Style.PenColor = Color.Blue;
            form.ChooseTool("FilledRect");
            Drag(100, 100, 50, 50);

            Bitmap shown = Shown();
            Assert.Equal(Color.Red.ToArgb(), Argb(shown, 100, 202));
            Assert.Equal(Color.Blue.ToArgb(), Argb(shown, 75, 75));
            // Choosing FilledRect dropped the line's handles, so only the rectangle's two remain.
            Assert.Equal(2, Handles().Count());
        }

        [Fact]
        public void MultiPointShapeTakesAPointAPressAndEndsWithADoubleClick()
        {
            form.ChooseTool("Polygon");
            // Each press adds a corner. The last two calls are the two presses of a double-click
            // at (10, 100): the first adds that corner, the second ends the shape without a fifth
            // point.
            Click(10, 10);
            Click(100, 10);
            Click(100, 100);
            Click(10, 100);
            Click(10, 100, 2);

            Assert.Equal(4, Layer.GetCurrentStroke().PolyPoints.Count);
            Assert.Equal(4, Handles().Count());
            Bitmap shown = Shown();
            // (50, 10) is on the top edge and (10, 50) on the edge from the last corner back to
            // the first, so the outline is closed.
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 50, 10));
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 10, 50));
        }

        [Fact]
        public void PencilDrawsOneStrokeADrag()
        {
            // Two drags give two pencil strokes and no handles; one Undo removes only the second,
            // at y 40.
            form.ChooseTool("Pencil");
            Drag(10, 10, 60, 10);
            Drag(10, 40, 60, 40);
            Assert.Equal("Pencil", Layer.GetCurrentStroke().CurrentShape);
            Assert.Empty(Handles());

            form.Undo();

            Bitmap shown = Shown();
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 35, 10));
            Assert.NotEqual(Color.Black.ToArgb(), Argb(shown, 35, 40));
        }

        [Fact]
        public void DraggedHandleReshapesTheShapeForGood()
        {
            form.ChooseTool("Rect");
            Drag(20, 20, 60, 60);
            // The handle named EndPoint is moved 40 pixels right with the button down, and the
            // rectangle's end goes from (60, 60) to (100, 60).
            PictureBox end = Handles().Single(handle => handle.Name == "EndPoint");

            Raise(end, "OnMouseMove", 3 + 40, 3);
            Assert.Equal(new Point(100, 60), Layer.GetCurrentStroke().EndPoint);
            // This paint runs while the handle change is pending, so OnPaint redraws the stroke;
            // after a line is added, the right edge is at x 100 and no longer at x 60.
            Shown();
            form.ChooseTool("Line");
            Drag(10, 150, 50, 150);

            Bitmap shown = Shown();
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 100, 40));
            Assert.NotEqual(Color.Black.ToArgb(), Argb(shown, 60, 40));
        }

        [Fact]
        public void UndoAndRedoShowEveryStrokeUpToTheCurrentOne()
        {
            // Undo on an empty sketch leaves no current stroke and does not fail.
            form.Undo();
            Assert.Null(Layer.GetCurrentStroke());

            form.ChooseTool("Line");
            Drag(10, 10, 100, 10);
            Drag(10, 20, 100, 20);
            Drag(10, 30, 100, 30);
            // Two Undos leave only the line at y 10; two Redos bring both others back.
            form.Undo();
            form.Undo();
            Bitmap shown = Shown();
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 50, 10));
            Assert.NotEqual(Color.Black.ToArgb(), Argb(shown, 50, 20));

            form.Redo();
            form.Redo();
            shown = Shown();
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 50, 10));
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 50, 20));
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 50, 30));
        }

        [Fact]
        public void DeleteRemovesOnlyTheShapeWithTheHandles()
        {
            // The second rectangle holds the handles, so Delete removes it and keeps the first.
            // Delete also dropped the handles, so the second Delete changes nothing.
            form.ChooseTool("FilledRect");
            Drag(10, 10, 50, 50);
            Drag(60, 10, 100, 50);
            form.Delete();
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 30, 30));
            Assert.NotEqual(Color.Black.ToArgb(), Argb(Shown(), 80, 30));

            form.Delete();
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 30, 30));
        }

        [Fact]
        public void SelectionMovesItsPixelsAndLeavesTheRest()
        {
            form.ChooseTool("FilledRect");
            Drag(20, 20, 60, 60);
            form.ChooseTool("Line");
            Drag(0, 100, 200, 100);
            form.ChooseTool("Cut");
            // Lifts x 40 to 70 by y 10 to 70 and moves it 50 to the right. (30, 40) is outside and
            // stays black; (50, 40) is white where pixels were lifted; (95, 40) is the rectangle's
            // old x 45. The line at y 100 lies outside and stays whole. Choosing Line places the
            // piece, and one Undo puts (50, 40) back.
            Drag(40, 10, 70, 70);
            Drag(50, 40, 100, 40);
            form.ChooseTool("Line");

            Bitmap shown = Shown();
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 30, 40));
            Assert.Equal(Color.White.ToArgb(), Argb(shown, 50, 40));
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 95, 40));
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 150, 100));

            form.Undo();
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 50, 40));
        }

        [Fact]
        public void TransparentPieceLetsThePictureUnderItShow()
        {
            form.ChooseTool("FilledRect");
            Drag(100, 10, 140, 50);
            // The second rectangle is white, like the background. Moved 90 to the right over the
            // black one, its pixel at (120, 30), from (30, 30), lets the black show while
            // transparency is on and shows white once it is off.
            Style.PenColor = Color.White;
            Drag(10, 10, 50, 50);
            form.ChooseTool("Cut");
            Drag(10, 10, 50, 50);
            form.SetTransparency(true);
            Drag(30, 30, 120, 30);
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 120, 30));

            form.SetTransparency(false);
            Assert.Equal(Color.White.ToArgb(), Argb(Shown(), 120, 30));
        }

        [Fact]
        public void DeleteCutAndCopyNeedASelection()
        {
            // A fresh Cut tool has no rectangle, so Delete, Cut and Copy leave the rectangle as
            // the current stroke. After a 5 to 30 selection, Delete whitens (20, 20); the 30 to 60
            // selection is then cut, whitening (40, 40), while (40, 20), outside both, stays
            // black.
            form.ChooseTool("Cut");
            Drag(5, 5, 30, 30);
            form.CopyToCB();
            form.ChooseTool("FilledRect");
            Drag(10, 10, 50, 50);
            form.ChooseTool("Cut");
            form.Delete();
            form.CutToCB();
            form.CopyToCB();
            Assert.Equal("FilledRect", Layer.GetCurrentStroke().CurrentShape);

            Drag(5, 5, 30, 30);
            form.CopyToCB();
            form.Delete();
            Assert.Equal(Color.White.ToArgb(), Argb(Shown(), 20, 20));
            Drag(30, 30, 60, 60);
            form.CutToCB();
            Assert.Equal(Color.White.ToArgb(), Argb(Shown(), 40, 40));
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 40, 20));
        }

        [Fact]
        public void SelectAllMovesTheWholePicture()
        {
            form.ChooseTool("FilledRect");
            Drag(10, 10, 50, 50);
            // SelectAll covers the whole drawable area; the drag moves it 100 right, so the
            // rectangle from 10 to 50 ends at 110 to 150.
            form.SelectAll();
            Drag(30, 30, 130, 30);
            form.ChooseTool("Line");

            Bitmap shown = Shown();
            Assert.Equal(Color.Black.ToArgb(), Argb(shown, 130, 30));
            Assert.NotEqual(Color.Black.ToArgb(), Argb(shown, 30, 30));
        }

        [Fact]
        public void PastedImageFloatsAtTheTopLeftUntilPlaced()
        {
            Bitmap blue = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(blue))
                g.Clear(Color.Blue);
            // The 20x20 piece starts at the top left; dragged 50 down and right it covers 50 to
            // 70, and after the click at (200, 200) it is on the layer as an Image stroke.
            form.Paste(blue);
            Assert.Equal(Color.Blue.ToArgb(), Argb(Shown(), 5, 5));

            Drag(10, 10, 60, 60);
            Click(200, 200);

            Assert.Equal("Image", Layer.GetCurrentStroke().CurrentShape);
            Bitmap shown = Shown();
            Assert.Equal(Color.Blue.ToArgb(), Argb(shown, 55, 55));
            Assert.NotEqual(Color.Blue.ToArgb(), Argb(shown, 5, 5));
        }

        [Fact]
        public void TextIsPlacedInThePenColourAndOpenedAgain()
        {
            // Red pen and a 20-point font; the click away from the box places the text as a
            // TextEditer stroke.
            Style.PenColor = Color.Red;
            form.SetFont(new Font(FontFamily.GenericSansSerif, 20));
            form.ChooseTool("Text");
            Drag(10, 10, 300, 60);
            canvas.Controls.OfType<TCTextBox>().Single().Text = "Hello";
            Click(300, 300);
            TextEditer hello = (TextEditer)Layer.GetCurrentStroke();
            Assert.Equal("Hello", hello.TheText);
            // helloRed counts the red pixels of Hello in the box area, 10 to 300 by 10 to 60.
            int helloRed = CountOf(Shown(), Color.Red, new Rectangle(10, 10, 290, 50));
            Assert.True(helloRed > 0);

            // A click, then a double-click whose second press, with Clicks of 2, opens the last
            // text again in a box.
            Click(300, 300);
            Click(300, 300, 2);
            TCTextBox box = canvas.Controls.OfType<TCTextBox>().Single();
            Assert.Equal("Hello", box.Text);
            box.Text = "Hello world";
            // Choosing another tool places the edit on the same stroke instead of adding one: it
            // shows more red, and one Undo leaves no stroke.
            form.ChooseTool("Line");

            Assert.Same(hello, Layer.GetCurrentStroke());
            Assert.Equal("Hello world", hello.TheText);
            Assert.True(CountOf(Shown(), Color.Red, new Rectangle(10, 10, 290, 50)) > helloRed);
            Layer.Undo();
            Assert.Null(Layer.GetCurrentStroke());
        }

        [Fact]
        public void TransparentTextKeepsTheShapeUnderIt()
        {
            // With transparency on, the box gets Color.Transparent; (95, 45) lies inside both the
            // black rectangle and the text box and stays black after the text is placed.
            form.ChooseTool("FilledRect");
            Drag(10, 10, 100, 60);
            form.SetTransparency(true);
            form.ChooseTool("Text");
            Drag(50, 20, 200, 50);
            TCTextBox box = canvas.Controls.OfType<TCTextBox>().Single();
            Assert.Equal(Color.Transparent, box.BackColor);
            box.Text = "Hello";
            form.ChooseTool("Line");

            Assert.Equal("Hello", ((TextEditer)Layer.GetCurrentStroke()).TheText);
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 95, 45));
        }

        [Fact]
        public void EmptyTextBoxAddsNothing()
        {
            // A box left empty adds no stroke and is removed.
            form.ChooseTool("Text");
            Drag(10, 10, 100, 40);
            Click(200, 200);
            form.ChooseTool("Line");
            Assert.Null(Layer.GetCurrentStroke());
            Assert.Empty(canvas.Controls.OfType<TCTextBox>());
        }

        [Fact]
        public void GripsResizeTheCanvasAndTheLayer()
        {
            Size before = canvas.Size;
            // The press is 2 pixels inside the bottom-right corner, within the 6-pixel grips, so
            // width and height both follow the mouse: from -2 to +48 is 50 wider, from -2 to +28
            // is 30 taller. The layer takes the new drawable size and no stroke is drawn.
            Raise(canvas, "OnMouseDown", before.Width - 2, before.Height - 2);
            Raise(canvas, "OnMouseMove", before.Width + 48, before.Height + 28);
            Raise(canvas, "OnMouseUp", before.Width + 48, before.Height + 28);

            Assert.Equal(before + new Size(50, 30), canvas.Size);
            Assert.Equal(canvas.GetClientSize(), new Size(Layer.Width, Layer.Height));
            Assert.Null(Layer.GetCurrentStroke());
        }

        [Fact]
        public void SavedSketchOpensWithItsHistory()
        {
            // A rectangle, a line, a piece moved 150 to the right and text still in its box; Save
            // places the text first, so it is saved too.
            string path = dataFolder + "/one.syv";
            form.ChooseTool("FilledRect");
            Drag(10, 10, 50, 50);
            form.ChooseTool("Line");
            Drag(10, 80, 100, 80);
            form.ChooseTool("Cut");
            Drag(5, 5, 20, 20);
            Drag(10, 10, 160, 10);
            form.ChooseTool("Text");
            Drag(10, 100, 200, 140);
            canvas.Controls.OfType<TCTextBox>().Single().Text = "Hello";
            Assert.True(form.Save(path));

            // Saving cleared Modified, so NewSketch asks nothing.
            form.NewSketch();
            Assert.Null(Layer.GetCurrentStroke());
            form.Open(path);

            // The opened sketch keeps its history: two Undos take back the text and the move,
            // which brings (15, 15) back to black and clears (160, 15).
            Assert.Equal("Hello", ((TextEditer)Layer.GetCurrentStroke()).TheText);
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 30, 30));
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 160, 15));
            Assert.False(Sketch.Instance.Modified);
            form.Undo();
            form.Undo();
            Assert.Equal(Color.Black.ToArgb(), Argb(Shown(), 15, 15));
            Assert.NotEqual(Color.Black.ToArgb(), Argb(Shown(), 160, 15));
            Assert.Equal(path, Configuration.Instance.FilesMRU[0]);
        }

        [Fact]
        public void ImageFileOpensAsAPieceOfItsSize()
        {
            // A 120x80 red image opens as a canvas of that size with the image as a floating
            // piece; changing tool places it as an Image stroke.
            string path = dataFolder + "/red.png";
            using (Bitmap red = new Bitmap(120, 80))
            {
                using (Graphics g = Graphics.FromImage(red))
                    g.Clear(Color.Red);
                red.Save(path);
            }
            form.Open(path);

            Assert.Equal(new Size(120, 80), canvas.GetClientSize());
            Assert.IsType<SelectState>(canvas.Tool);
            form.ChooseTool("Line");
            Assert.Equal("Image", Layer.GetCurrentStroke().CurrentShape);
            Assert.Equal(Color.Red.ToArgb(), Argb(Shown(), 60, 40));
        }

        [Fact]
        public void RecentFilesKeepTheFiveNewestFirst()
        {
            // Six names and then file4 again: only five are kept, file1, the oldest, is dropped,
            // and the repeat moves to the front instead of showing twice.
            for (int i = 1; i <= 6; i++)
                Configuration.Instance.AddFileName("file" + i);
            Configuration.Instance.AddFileName("file4");

            Assert.Equal(new[] { "file4", "file6", "file5", "file3", "file2" }, Configuration.Instance.FilesMRU);
        }
    }
}
