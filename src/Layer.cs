/*
 * Keeps a layer's strokes in drawing order with an undo position (currentIndex), plus rendered
 * bitmaps keyed by stroke count: key k is the layer after its first k strokes, and key 0 is null.
 * Adding, undoing and redoing move currentIndex. The nested CacheManager renders missing bitmaps
 * from the nearest cached one and drops those too far behind or ahead. A shared static flag marks
 * caching in progress, during which image queries return null and undo or redo are refused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syrevo
{
	[Serializable]
	public class Layer
	{
		static readonly int minimumCache = 2;
		static readonly int maximumCache = 5;
		List<StrokeInfo> strokeList = new List<StrokeInfo>();
		Dictionary<int, Image> imageCache = new Dictionary<int, Image>();
		int currentIndex;
		/// <summary>
		/// When true, GetImage returns the bitmap without the newest stroke; when false, the one
		/// that includes it.
		/// </summary>
		bool usePreviousImage = true;
		bool previousIsImage = false;

		/// <summary>
		/// A request for true becomes false while the most recently added stroke is an Image or
		/// Text shape.
		/// </summary>
		public bool UsePreviousImage
		{
			set
			{
				if (value && previousIsImage)
					usePreviousImage = false;
				else
					usePreviousImage = value;
			}
		}

		int width;
		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		int height;
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		public Layer()
		{
			// Key 0 stands for the empty layer; the removal loops start at key 1, so it is never
			// removed.
			imageCache.Add(0, null);
		}

		public void AddStroke(StrokeInfo oneStroke)
		{
			if (oneStroke.CurrentShape == "Image" || oneStroke.CurrentShape == "Text")
			{
				previousIsImage = true;
				usePreviousImage = false;
			}
			else
			{
				previousIsImage = false;
				usePreviousImage = true;
			}

			// After an undo, currentIndex is below Count: the stroke is inserted there and later
			// strokes shift up one place.
			if (currentIndex < strokeList.Count)
			{
				strokeList.Insert(currentIndex, oneStroke);
				StrokeEditor.Instance.Modified = true;
			}
			else if (currentIndex == strokeList.Count)
			{
				strokeList.Add(oneStroke);
			}
			else
			{
				MessageBox.Show("Something wrong.");
			}
			// Renders key currentIndex+1 before the increment, and RemoveRear then drops keys
			// above the new index, which were drawn before the insertion. Example: Count 3,
			// currentIndex 1 puts the stroke at 1, redraws key 2 and removes keys 3 and 4.
			CacheManager.DrawLayer(this, currentIndex);
			currentIndex++;
			CacheManager.RemoveRear(this);
			Sketch.Instance.Modified = true;
		}

		public void UpdateLayer()
		{
			if (currentIndex < 1)
				return;

			CacheManager.DrawLayer(this, currentIndex - 1);
		}

		public StrokeInfo GetCurrentStroke()
		{
			if (currentIndex == 0)
				return null;
			return strokeList[currentIndex-1];
		}

		public void DeleteStroke()
		{
			if (currentIndex == 0)
				return;

			strokeList.RemoveAt(--currentIndex);
			CacheManager.DrawLayer(this, currentIndex-2);
			usePreviousImage = true;

		}

		private Image GetCurrentImage()
		{
			if (CacheManager.IsCaching)
			{
				return null;
			}

			if (imageCache != null && imageCache.ContainsKey (currentIndex))
				return imageCache[currentIndex];
			
			return null;
		}

		public Image GetImage()
		{
			if (CacheManager.IsCaching)
			{
				return null;
			}
			
			if (usePreviousImage)
			{
				if (imageCache != null && imageCache.ContainsKey(currentIndex - 1))
				return imageCache[currentIndex-1];
			}
			else
			{
				return GetCurrentImage();
			}
			return null;
		}

		internal static class CacheManager
		{
			static Stroke strokeCache = new Stroke();
			static bool isCaching = false;
			public static bool IsCaching
			{
				get
				{
					return isCaching;
				}
				set
				{
					isCaching = value;
				}
			}
			/// <summary>
			/// Renders strokes 0..theIndex into a new bitmap under key theIndex+1, disposing any
			/// bitmap it replaces. If theIndex &gt; 0 and key theIndex is cached, only stroke
			/// theIndex is drawn over it; otherwise every stroke from 0 is redrawn. Example:
			/// theIndex 3 with key 3 cached gives key 4.
			/// </summary>
			public static void DrawLayer(Layer theLayer, int theIndex)
			{
				Image newImage = new Bitmap(theLayer.width, theLayer.height);
				strokeCache.TheGraphics = Graphics.FromImage(newImage);
				
				bool havePreImage = false;
				if (theIndex > 0 && theLayer.imageCache.ContainsKey(theIndex))
					havePreImage = true;

				if (havePreImage)
				{
					strokeCache.TheGraphics.DrawImage(theLayer.imageCache[theIndex], 0, 0);
					strokeCache.Draw(theLayer.strokeList[theIndex]);
				}
				else
				{
					for (int i = 0; i <= theIndex; i++)
						strokeCache.Draw(theLayer.strokeList[i]);
				}

				if (theLayer.imageCache.ContainsKey(theIndex + 1))
				{
					Image oldImage = theLayer.imageCache[theIndex + 1];
					theLayer.imageCache[theIndex + 1] = newImage;
					if (oldImage != null)
						oldImage.Dispose();
					oldImage = null;
				}
				else
				{
					theLayer.imageCache.Add(theIndex + 1, newImage);
				}
			}

			public static void Caching(Layer theLayer)
			{
				DoCaching(theLayer);
			}

			private static void DoCaching(Layer theLayer)
			{
				isCaching = true;
				// Ensures keys currentIndex-2 to currentIndex exist, lowest first so each render
				// can build on the key below. Example: currentIndex 6 checks keys 4, 5 and 6.
				for (int i = theLayer.currentIndex - minimumCache; i <= theLayer.currentIndex; i++)
				{
					if (i > 0 && !theLayer.imageCache.ContainsKey(i))
					{
						DrawLayer(theLayer, i - 1);
					}
				}
				isCaching = false;
				DoRemoveRear(theLayer);
			}

			public static void RemoveRear(Layer theLayer)
			{
				DoRemoveRear(theLayer);
			}

			private static void DoRemoveRear(Layer theLayer)
			{
				isCaching = true;
				try
				{
					// Drops bitmaps for keys above currentIndex; Caching rebuilds the ones needed
					// after a redo.
					for (int i = theLayer.currentIndex + 1; i <= theLayer.strokeList.Count; i++)
					{
						if (theLayer.imageCache.ContainsKey(i))
						{
							Image theImage = theLayer.imageCache[i];
							theLayer.imageCache.Remove(i);
							theImage.Dispose();
							theImage = null;
						}
					}

					// Drops keys 1 to currentIndex-6. Example: currentIndex 10 removes keys 1-4
					// and keeps 5-10 besides key 0.
					for (int i = 1; i < theLayer.currentIndex - maximumCache; i++)
					{
						if (theLayer.imageCache.ContainsKey(i))
						{
							Image theImage = theLayer.imageCache[i];
							theLayer.imageCache.Remove(i);
							theImage.Dispose();
							theImage = null;
						}
					}

					GC.Collect();
				}
				catch {}
				finally
				{
					isCaching = false;
				}
			}
		}

		public bool Undo()
		{
			if (CacheManager.IsCaching)
			{
				return false;
			}

			// Steps back one stroke, never below 0. Returns whether the new position is cached; at
			// 0 the null key 0 counts.
			if (--currentIndex < 1)
				currentIndex = 0;
			usePreviousImage = true;

			CacheManager.Caching(this);

			Sketch.Instance.Modified = true;
			if (imageCache.ContainsKey(currentIndex))
				return true;
			return false;
		}

		public bool Redo()
		{
			if (CacheManager.IsCaching)
			{
				return false;
			}

			usePreviousImage = true;
			// Capped at Count, so a redo at the end leaves the position unchanged but still
			// returns true.
			if (++currentIndex > strokeList.Count)
				currentIndex = strokeList.Count;

			CacheManager.Caching(this);

			Sketch.Instance.Modified = true;
			return true;
		}

		public void Dispose()
		{
			if (strokeList != null)
				foreach (StrokeInfo oneStroke in strokeList)
				{
					oneStroke.Dispose();
				}
			if (imageCache != null)
				foreach (Image oneImage in imageCache.Values)
				{
					if (oneImage != null)
						oneImage.Dispose();
				}
		}
	}
}
