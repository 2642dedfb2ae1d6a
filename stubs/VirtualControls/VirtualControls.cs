// Replacement for the VirtualControls library: on-screen buttons and analog joysticks on GUITextures, driven by touches or the left mouse button.
using System.Linq;
using UnityEngine;

public class VCButtonBase : MonoBehaviour
{
	public string vcName;
	bool pressed, began;

	public bool Pressed { get { return pressed; } }
	public bool PressBeganThisFrame { get { return began; } }

	// The live, active button registered under that name.
	public static VCButtonBase GetInstance(string vcName)
	{
		return Object.FindObjectsOfType(typeof(VCButtonBase)).Cast<VCButtonBase>().FirstOrDefault(b => b.vcName == vcName);
	}

	protected virtual bool IsTouched() { return false; }

	void Update()
	{
		bool now = IsTouched();
		began = now && !pressed;
		pressed = now;
	}

	void OnDisable() { pressed = began = false; }
}

public class VCButtonGuiTexture : VCButtonBase
{
	// A touch that is not ending, or the held left mouse button, on the shown texture.
	protected override bool IsTouched()
	{
		GUITexture tex = guiTexture;
		if (tex == null || !tex.enabled) return false;
		if (Input.GetKey(KeyCode.Mouse0) && tex.HitTest(Input.mousePosition)) return true;
		return Input.touches.Any(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && tex.HitTest(t.position));
	}
}

public class VCAnalogJoystickBase : MonoBehaviour
{
	protected float axisX, axisY;
	public float AxisXRaw { get { return axisX; } }
	public float AxisYRaw { get { return axisY; } }
}

public class VCAnalogJoystickGuiTexture : VCAnalogJoystickBase
{
	const int MouseFinger = -100;
	int finger = int.MinValue;

	// The finger (or else the mouse, which a phone moves with its touches) that began on the texture drives it until lifted.
	void Update()
	{
		GUITexture tex = guiTexture;
		Vector2? at = null;
		if (finger == MouseFinger && Input.GetKey(KeyCode.Mouse0)) at = Input.mousePosition;
		foreach (Touch t in Input.touches)
			if (t.fingerId == finger && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) at = t.position;
		if (at == null)
		{
			finger = int.MinValue;
			foreach (Touch t in Input.touches)
				if (at == null && tex != null && tex.enabled && t.phase == TouchPhase.Began && tex.HitTest(t.position)) { finger = t.fingerId; at = t.position; }
			if (at == null && tex != null && tex.enabled && Input.GetKeyDown(KeyCode.Mouse0) && tex.HitTest(Input.mousePosition)) { finger = MouseFinger; at = Input.mousePosition; }
		}
		if (at == null) { axisX = axisY = 0f; return; }
		Rect r = tex.GetScreenRect();
		axisX = Mathf.Clamp((at.Value.x - r.x - r.width / 2f) / (r.width / 2f), -1f, 1f);
		axisY = Mathf.Clamp((at.Value.y - r.y - r.height / 2f) / (r.height / 2f), -1f, 1f);
	}

	void OnDisable() { finger = int.MinValue; axisX = axisY = 0f; }
}
