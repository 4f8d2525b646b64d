// Stand-in for the Unity engine: the screen and immediate-mode GUI, recorded as Player.Draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// These are plain fields the host sets, unlike Unity's read-only properties, which report
		/// the real screen size.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

	public class Event
	{
		public EventType type;

		/// <summary>
		/// Always a Repaint event here, unlike Unity, which gives each OnGUI call its own current
		/// event, such as Layout or an input event.
		/// </summary>
		public static Event current = new Event { type = EventType.Repaint };
	}

	public static class GUI
	{
		public static Color color = White;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;

		// Open groups in GUI space, outermost first; x and y are each group's origin.
		static readonly List<Rect> groups = new List<Rect>();

		internal static Color White { get { return new Color(1, 1, 1, 1); } }

		internal static void BeginOnGUI()
		{
			matrix = Matrix4x4.identity;
			groups.Clear();
		}

		public static void BeginGroup(Rect position)
		{
			groups.Add(Offset(position));
		}

		public static void EndGroup()
		{
			if (groups.Count > 0) groups.RemoveAt(groups.Count - 1);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null) return;
			if (groups.Count > 0)
			{
				position = Normalised(Offset(position));
				foreach (Rect group in groups) position = Clip(position, Normalised(group));
			}
			Rect screen = new Rect(
				position.x * matrix.scale.x + matrix.translation.x,
				position.y * matrix.scale.y + matrix.translation.y,
				position.width * matrix.scale.x,
				position.height * matrix.scale.y);
			Player.Draws.Add(new Draw { name = image.name, rect = screen, alpha = color.a });
		}

		static Rect Offset(Rect rect)
		{
			if (groups.Count == 0) return rect;
			Rect group = groups[groups.Count - 1];
			return new Rect(rect.x + group.x, rect.y + group.y, rect.width, rect.height);
		}

		static Rect Normalised(Rect rect)
		{
			if (rect.width < 0) { rect.x += rect.width; rect.width = -rect.width; }
			if (rect.height < 0) { rect.y += rect.height; rect.height = -rect.height; }
			return rect;
		}

		static Rect Clip(Rect rect, Rect area)
		{
			float x = Math.Max(rect.x, area.x);
			float y = Math.Max(rect.y, area.y);
			float width = Math.Min(rect.x + rect.width, area.x + area.width) - x;
			float height = Math.Min(rect.y + rect.height, area.y + area.height) - y;
			return new Rect(x, y, Math.Max(width, 0), Math.Max(height, 0));
		}
	}
}
