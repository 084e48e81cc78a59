/*
 * Text tool that is both a stroke and an ICut: the user drags a rectangle, types into a TCTextBox
 * placed inside it, and the text becomes a stroke on the current layer. State is Begin while
 * dragging, Input after release, and Edit once Edit reopens existing text. Font, colour and back
 * colour setters also restyle the live box, and PlaceTCBox realigns it whenever the tool moves or
 * redraws.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syrevo
{
	[Serializable]
	class TextEditer : StrokeInfo, ICut
	{
		Font theFont;
		string theText;

		public Font TheFont
		{
			get
			{
				return theFont;
			}
			set
			{
				theFont = value;
				if (tcTextBox != null)
					tcTextBox.Font = value;
			}
		}
		
		public string TheText
		{
			get
			{
				return theText;
			}
			set
			{
				theText = value;
			}
		}

		public Color TheColor
		{
			get
			{
				return PenColor;
			}
			set
			{
				PenColor = value;
				if (tcTextBox != null)
					tcTextBox.ForeColor = value;
			}
		}

		Color backColor;

		public Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
				// While transparent the box stays transparent, so the back colour applies only
				// when opaque.
				if (tcTextBox != null && !Transparent)
					tcTextBox.BackColor = value;
			}
		}
		

		public TextEditer(StrokeInfo selectinfo)
			: base(selectinfo)
		{
			theFont = Configuration.Instance.TheFont;
			backColor = Configuration.Instance.BackgroundColor;
		}

		private enum STATE { Begin, Input, Edit }
		STATE state;

		/// <summary>
		/// The live control is not serialized; PlaceTCBox creates it when needed.
		/// </summary>
		[NonSerialized]
		TCTextBox tcTextBox;

		public ICut MouseDown(Point aPoint)
		{
			if (state == STATE.Input)
			{
				// A click strictly inside keeps typing; any other click commits this text, gives
				// it handles and returns a copy starting at the click for the next text.
				if (aPoint.X > StartPoint.X && aPoint.X < EndPoint.X && aPoint.Y > StartPoint.Y && aPoint.Y < EndPoint.Y)
				{ }
				else
				{
					AddStroke();
					TextEditer anotherTE = new TextEditer(this.DeepCopy());
					anotherTE.StartPoint = aPoint;
					StrokeEditor.Instance.EditStroke(this);
					return anotherTE;
				}
			}
			if (state == STATE.Begin)
				StartPoint = aPoint;
			return this;
		}

		public void AddStroke()
		{
			// Empty text adds nothing, and only Input adds to the layer, so reopened text is not
			// added twice. The box is disposed either way, so it must exist.
			if (tcTextBox.Text != "")
			{
				theText = tcTextBox.Text;
				if (state == STATE.Input)
				{
					Sketch.Instance.CurrentLayer.AddStroke(this);
					Sketch.Instance.CurrentLayer.UpdateLayer();
				}
			}
			Dispose();
		}

		public void MouseMove(Point aPoint)
		{
			if (state == STATE.Begin)
			{
				EndPoint = aPoint;
			}
			else
			{
				PlaceTCBox();
			}
		}

		public StrokeInfo  MouseUp(Point aPoint)
		{
			if (state == STATE.Begin)
			{
				EndPoint = aPoint;
				// A stroke still pending in StrokeEditor is committed before the handles move to
				// this text.
				state = STATE.Input;
				StrokeEditor.Instance.AddStroke();
				StrokeEditor.Instance.EditStroke(this);
				PlaceTCBox();
			}
			return this;
		}

		void PlaceTCBox()
		{
			if (tcTextBox == null)
				tcTextBox = new TCTextBox();
			
			if (!StrokeEditor.Instance.TheHolder.Contains(tcTextBox))
				StrokeEditor.Instance.TheHolder.Controls.Add(tcTextBox);

			int X;
			int Y;
			int Width;
			int Height;
			Stroke.NormalizeStartEnd(this, out X, out Y, out Width, out Height);

			// Insets the box one pixel inside the dashed frame: frame (10,20) sized 100x30 gives
			// box (11,21) sized 98x28.
			tcTextBox.Location = new Point(X+1, Y+1);
			tcTextBox.Width = Width-2;
			tcTextBox.Height = Height-2;
			tcTextBox.Font = theFont;
			tcTextBox.ForeColor = PenColor;
			
			if (Transparent)
				tcTextBox.BackColor = Color.Transparent;
			else
				tcTextBox.BackColor = BackColor;
		}

		public void Draw(Graphics theGraphics)
		{
			if (StartPoint.Equals(EndPoint))
				return;
			
			int X; 
			int Y;
			int Width;
			int Height;

			Stroke.NormalizeStartEnd(this, out X, out Y, out Width, out Height);

			Pen theMarker = new Pen(Color.DarkMagenta);
			theMarker.DashStyle = DashStyle.Dash;
			theGraphics.DrawRectangle(theMarker, X, Y, Width, Height);
			theMarker.Dispose();

			PlaceTCBox();
		}

		public void Edit()
		{
			PlaceTCBox();
			tcTextBox.Text = theText;
			state = STATE.Edit;
		}

		public void Dispose()
		{
			tcTextBox.Dispose();
			tcTextBox = null;
		}

		public void Delete() { }
		public void CopyToCB() { }
		public void CutToCB() { }
		public ICut SelectAll(int width, int height) { return this; }
		public void SetTransparency(bool theValue)
		{
			Transparent = theValue;
			if (tcTextBox != null)
			{
				if (Transparent)
					tcTextBox.BackColor = Color.Transparent;
				else
					tcTextBox.BackColor = BackColor;
			}
		}
	}
}
