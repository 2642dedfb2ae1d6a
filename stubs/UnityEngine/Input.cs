// Stand-in for the Unity 4 engine API: Input (keys, axes, mouse, touches fed by the host), Touch, KeyCode, Screen and Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Finger { public int id; public Vector2 pos, last; public bool begun, lifted; }

		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Finger> fingers = new List<Finger>();
		static Vector3 mouse;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && (GetKey(KeyCode.Mouse0) || GetKey(KeyCode.LeftControl)); }

		public static float GetAxis(string axisName)
		{
			float keys = 0f;
			if (axisName == "Horizontal") keys = Dir(KeyCode.D, KeyCode.RightArrow) - Dir(KeyCode.A, KeyCode.LeftArrow);
			else if (axisName == "Vertical") keys = Dir(KeyCode.W, KeyCode.UpArrow) - Dir(KeyCode.S, KeyCode.DownArrow);
			float value;
			if (keys != 0f || !axes.TryGetValue(axisName, out value)) return keys;
			return value;
		}
		static float Dir(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return fingers.Count; } }
		public static Touch[] touches { get { return fingers.Select(f => MakeTouch(f)).ToArray(); } }
		public static Touch GetTouch(int index) { return MakeTouch(fingers[index]); }

		static Touch MakeTouch(Finger f)
		{
			Touch t = new Touch { fingerId = f.id, position = f.pos };
			if (!f.begun) t.phase = TouchPhase.Began;
			else
			{
				t.deltaPosition = new Vector2(f.pos.x - f.last.x, f.pos.y - f.last.y);
				t.phase = f.lifted ? TouchPhase.Ended : (t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved);
			}
			return t;
		}

		// Host side. Key changes show in the next frame: GetKeyDown/GetKeyUp for that one frame.
		public static void HoldKey(KeyCode key) { if (held.Add(key)) down.Add(key); releaseNext.Remove(key); }
		public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		// Held for one frame, released at its end (GetKeyUp the frame after).
		public static void PressKey(KeyCode key) { HoldKey(key); releaseNext.Add(key); }
		// Holds a value for an axis until set again (Mouse X, Mouse Y, Mouse ScrollWheel; Horizontal/Vertical when no key drives them).
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetMouse(Vector3 position, bool leftButton)
		{
			mouse = position;
			if (leftButton) HoldKey(KeyCode.Mouse0); else ReleaseKey(KeyCode.Mouse0);
		}
		// Puts a finger down (phase Began in the next frame), or moves it if it is already down.
		public static void PlaceTouch(int fingerId, Vector2 position)
		{
			Finger f = fingers.FirstOrDefault(x => x.id == fingerId && !x.lifted);
			if (f == null) { f = new Finger { id = fingerId, last = position }; fingers.Add(f); }
			f.pos = position;
		}
		// Lifts a finger: phase Ended in the next frame (after its Began frame), then it is gone.
		public static void LiftTouch(int fingerId) { foreach (Finger f in fingers) if (f.id == fingerId) f.lifted = true; }

		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in releaseNext) ReleaseKey(k);
			releaseNext.Clear();
			fingers.RemoveAll(f => f.begun && f.lifted);
			foreach (Finger f in fingers) { f.begun = true; f.last = f.pos; }
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); releaseNext.Clear(); axes.Clear(); fingers.Clear();
			mouse = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get { return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			Vector3 d = new Vector3((position.x / Screen.width * 2f - 1f) * t * Screen.width / Screen.height, (position.y / Screen.height * 2f - 1f) * t, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
