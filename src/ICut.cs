/*
 * Contract for an interactive selection or text tool: mouse handling, drawing, clipboard actions,
 * select-all and transparency.
 */
using System.Drawing;

namespace Syrevo
{
	internal interface ICut
	{
		ICut MouseDown(Point aPoint);
		void MouseMove(Point aPoint);
		StrokeInfo MouseUp(Point aPoint);
		void Draw(Graphics theGraphics);
		void Dispose();
		void Delete();
		void CopyToCB();
		void CutToCB();
		ICut SelectAll(int width, int height);
		void SetTransparency(bool theValue);
	}
}
