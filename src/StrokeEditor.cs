/*
 * Shows draggable 7x7 handles on the holder control for the stroke being edited, one per polyline
 * point or one each for start and end. Dragging a handle moves it, and its Move handler writes the
 * handle's centre back into the stroke, sets Modified, repaints the holder and sends it a
 * synthetic mouse move at that point. Each handle's Name says which point it drives. TheHolder
 * must be set before EditStroke, since handles are added to its Controls; AddStroke puts the
 * edited stroke on the current layer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Syrevo
{
	internal class StrokeEditor
	{
		public const int WM_NCLBUTTONDOWN = 0xa1;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int HT_CAPTION = 2;

		class NodeBox : PictureBox
		{
			TCPaint theHolder;
			public TCPaint TheHolder
			{
				set
				{
					theHolder = value;
				}
			}
			public NodeBox()
			{
				Cursor = Cursors.Hand;
				this.Image = Syrevo.Properties.Resources.dot;
				this.Size = new Size(7, 7);
				this.MouseMove += new MouseEventHandler(NodeBox_MouseMove);
			}

			private void NodeBox_MouseMove(object sender, MouseEventArgs e)
			{
				// With the left button held, the handle's centre follows the mouse and its Move
				// event updates the stroke. Otherwise the move is forwarded to the holder in holder
				// coordinates (Left + e.X), so the holder keeps tracking the cursor over a handle.
				if (e.Button == MouseButtons.Left)
				{
					Location = new Point(Left + e.X - Width / 2, Top + e.Y - Height / 2);
				}
				else
					SendMessage(theHolder.Handle, WM_MOUSEMOVE, (int)MouseButtons.None, MakeLParam(Left + e.X, Top + e.Y));
			}
		}

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		private StrokeInfo theStroke;
		private TCPaint theHolder;
		
		public TCPaint TheHolder
		{
			get 
			{
				return theHolder;
			}
			set
			{
				theHolder = value;
			}
		}

		/// <summary>
		/// True once the stroke was added here, or when EditStroke got newDraw false; AddStroke
		/// then skips it.
		/// </summary>
		private bool added;

		private bool modified;
		public bool Modified
		{
			get
			{
				return modified;
			}
			set
			{
				modified = value;
			}
		}

		private readonly static StrokeEditor instance = new StrokeEditor();
		internal static StrokeEditor Instance
		{
			get
			{
				return instance;
			}
		}

		List<NodeBox> nodeList = new List<NodeBox>();
		private StrokeEditor()
		{
		}

		public void EditStroke(StrokeInfo oneStroke)
		{
			EditStroke(oneStroke, true);
		}

		public void EditStroke(StrokeInfo oneStroke, bool newDraw)
		{
			added = !newDraw;
			// Clears handles of any previous stroke first; a null stroke, Pencil or Image ends up
			// with no handles.
			Dispose();
			theStroke = oneStroke;
			if (oneStroke == null)
				return;
			if (oneStroke.CurrentShape == "Pencil" || oneStroke.CurrentShape == "Image")
				return;
			if (oneStroke.MultiplePoints)
			{
				for (int i = 0; i < oneStroke.PolyPoints.Count; i++)
				{
					NodeBox oneNode = new NodeBox();
					oneNode.TheHolder = theHolder;
					// Offsets by half the 7-pixel size (3) to centre the handle: point (100,50)
					// puts it at (97,47), and oneNode_Move reads (100,50) back.
					oneNode.Location = new Point(oneStroke.PolyPoints[i].X - oneNode.Width / 2,
						oneStroke.PolyPoints[i].Y - oneNode.Width / 2);
					oneNode.Name = i.ToString();
					oneNode.Move += new EventHandler(oneNode_Move);
					theHolder.Controls.Add(oneNode);
					nodeList.Add(oneNode);
				}
			}
			else
			{
				NodeBox oneNode = new NodeBox();
				oneNode.TheHolder = theHolder;
				oneNode.Location = new Point(oneStroke.StartPoint.X - oneNode.Width / 2,
					oneStroke.StartPoint.Y - oneNode.Width / 2);
				oneNode.Name = "StartPoint";
				oneNode.Move += new EventHandler(oneNode_Move);
				theHolder.Controls.Add(oneNode);
				nodeList.Add(oneNode);

				oneNode = new NodeBox();
				oneNode.TheHolder = theHolder;
				oneNode.Location = new Point(oneStroke.EndPoint.X - oneNode.Width / 2,
					oneStroke.EndPoint.Y - oneNode.Width / 2);
				oneNode.Name = "EndPoint";
				oneNode.Move += new EventHandler(oneNode_Move);
				theHolder.Controls.Add(oneNode);
				nodeList.Add(oneNode);
			}
		}

		void oneNode_Move(object sender, EventArgs e)
		{
			NodeBox oneNode = sender as NodeBox;
			if (oneNode.Name == "StartPoint")
			{
				theStroke.StartPoint = new Point(oneNode.Left + oneNode.Width / 2,
								oneNode.Top + oneNode.Height / 2);
				UpdateCross(theStroke.StartPoint);
			}
			else if (oneNode.Name == "EndPoint")
			{
				theStroke.EndPoint = new Point(oneNode.Left + oneNode.Width / 2,
								oneNode.Top + oneNode.Height / 2);
				UpdateCross(theStroke.EndPoint);
			}
			else
			{
				// Any other name is the polyline index given in EditStroke.
				int index = int.Parse(oneNode.Name);
				theStroke.PolyPoints[index] = new Point(oneNode.Left + oneNode.Width / 2, 
					oneNode.Top + oneNode.Height / 2);
				UpdateCross(theStroke.PolyPoints[index]);
			}
			// Sets Modified, which AddStroke also sets and which Layer.AddStroke sets when it
			// inserts before later strokes.
			modified = true;
			theHolder.Invalidate();
		}

		private void UpdateCross(Point theData)
		{
			SendMessage(theHolder.Handle, WM_MOUSEMOVE, (int)MouseButtons.None, MakeLParam(theData.X, theData.Y));
		}

		public void AddStroke()
		{
			// Adds the edited stroke at most once; TextEditer strokes are skipped because their
			// own AddStroke puts them on the layer.
			if (theStroke != null && !added && theStroke.GetType() != typeof(TextEditer))
			{
				modified = true;
				added = true;
				Sketch.Instance.CurrentLayer.AddStroke(theStroke);
			}
		}

		public void Dispose()
		{
			foreach (NodeBox oneNode in nodeList)
			{
				oneNode.Dispose();
			}
			nodeList.Clear();
		}

		/// <summary>
		/// Packs x into the low 16 bits and y into the high 16 bits of a Win32 lParam: (10, 20)
		/// gives 0x0014000A.
		/// </summary>
		static int MakeLParam(int LoWord, int HiWord)
		{
			return ((HiWord << 16) | (LoWord & 0xffff));
		}
	}
}
