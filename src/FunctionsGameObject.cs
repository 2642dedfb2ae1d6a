/*
 * Holds the per-object state that tools act on for an editable prop. Public setters store a vector
 * or value and raise a flag. While its flag is set, Update applies rotation, translation and
 * scale, and FixedUpdate applies force and torque. The Materials array is shared by the colour and
 * texture setters; Start fills it from GetMaterials or from the renderer. Collisions are either
 * ignored and recorded while NoCollider is set, or turned into damage for Enemy-tagged objects.
 */
using UnityEngine;
using System.Collections;

public class FunctionsGameObject : MonoBehaviour {
	
	/// <summary>
	/// FunctionsWeapon checks Balloons, Colors, Trails, Colliders, Textures and Thrusters before
	/// the matching tool acts on this object.
	/// </summary>
	public bool Balloons = true, Colliders = true, Scales = true, Thrusters = true, Colors = true, Trails = true, Textures = true;
	public bool Rotatebool;
	public Vector3 RotateVector3;
	public bool NoCollider;
	/// <summary>
	/// Keeps the colliders ignored one by one while NoCollider was set, so that NoColliders(false)
	/// can re-enable each pair.
	/// </summary>
	ArrayList IgnoredColliders = new ArrayList();
	public bool TranslateBool;
	public Vector3 TranslateVector3;
	public bool ForceBool;
	public Vector3 ForceVector3;
	public bool TorqueBool;
	public Vector3 TorqueVector3;
	public bool SetColors;
	public Material[] Materials;
	public bool SetTexture;
	public string TextureURL;
	Vector2 TextureScale;
	Vector2 TextureOffset;
	public Color BeginColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public bool Scale;
	public Vector3 ScaleVector;
	public GetMaterials Get;

	void Start () {
		Get = transform.GetComponent<GetMaterials>();
		if(Get != null){
			Materials = Get.Materials;
		}
		// Renderer.materials returns this renderer's own instanced copies, so recolouring changes
		// only this object. If Colors is false and nothing else supplied materials, the array
		// stays empty and both SetColor and SelectTexture change nothing.
		if(Colors == true && Materials.Length == 0){
			Materials = new Material[renderer.materials.Length];
			for (int i = 0; i < Materials.Length; i++) {
				Materials[i] = renderer.materials[i];
			}
		}
	}
	
	void Update () {
		if(Rotatebool == true){
			// Rotate and Translate amounts are applied per frame and are not scaled by deltaTime.
			transform.Rotate(RotateVector3);
		}
		if(TranslateBool == true){
			transform.Translate(TranslateVector3);
		}
		if(Scale == true){
			// Each frame closes 10 × deltaTime of the remaining gap, about 17% at 60 fps. Vector3
			// equality is approximate, so the flag clears once the scale is close enough.
			transform.localScale = Vector3.Lerp(transform.localScale, ScaleVector, Time.deltaTime * 10);
			if(transform.localScale == ScaleVector){
				Scale = false;
			}
		}
	}
	void FixedUpdate () {
		if(ForceBool == true){
			rigidbody.AddForce(ForceVector3);
		}
		if(TorqueBool == true){
			rigidbody.AddTorque(TorqueVector3);
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		if(NoCollider){
			// Contacts with layer-12 objects keep colliding. Any other contact is ignored for this
			// pair from then on.
			if(collision.gameObject.layer != 12){
				Physics.IgnoreCollision(collision.collider, collider);
				IgnoredColliders.Add(collision.collider);
			}
		}
		else if(collision.gameObject.CompareTag("Enemy")){
			// Speed plus mass must exceed 10. For example, speed 6 and mass 5 give 11, which
			// passes.
			if(rigidbody.velocity.magnitude + rigidbody.mass > 10){
				collision.gameObject.SendMessage("ApplyDamage", rigidbody.velocity.magnitude + rigidbody.mass / 100, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void NoColliders (bool colliders) {
		if(colliders == true){
			NoCollider = true;
		}
		else{
			// Layers 0 to 7 are built in. Only named user layers 8 to 31 have their collision with
			// this layer turned back on (an unnamed layer's name is empty).
			for(int l = 8; l < 32; l++){
				if(LayerMask.LayerToName(l) != ""){
					Physics.IgnoreLayerCollision(l, gameObject.layer, false);
				}
			}
			// The colliders ignored one by one while colliders were off collide again.
			foreach(Collider c in IgnoredColliders){
				// A destroyed collider tests false and is skipped.
				if(c){
					Physics.IgnoreCollision(c, collider, false);
				}
			}
			IgnoredColliders.Clear();
			NoCollider = false;
		}
	}
	/// <summary>
	/// Transform.Rotate defaults to local space, so these are degrees per frame about the object's
	/// own axes.
	/// </summary>
	public void Rotate (float x, float y, float z) {
		Rotatebool = true;
		RotateVector3.x = x;
		RotateVector3.y = y;
		RotateVector3.z = z;
	}
	public void Translate(float x, float y, float z){
		TranslateBool = true;
		TranslateVector3 = new Vector3(x, y, z);
	}
	public void Force(float x, float y, float z){
		ForceBool = true;
		ForceVector3 = new Vector3(x, y, z);
	}
	public void Torque(float x, float y, float z){
		TorqueBool = true;
		TorqueVector3 = new Vector3(x, y, z);
	}
	/// <summary>
	/// Also records the colour in BeginColor and raises SetColors, even when Materials is empty.
	/// </summary>
	public void SetColor(Color Colors){
		for (int i = 0; i < Materials.Length; i++) {
			Materials[i].color = Colors;
		}
		BeginColor = Colors;
		SetColors = true;
	}
	public void SetTextures(string url, Vector2 scale, Vector2 offset){
		TextureOffset = offset;
		TextureScale = scale;
		TextureURL = url;
		SetTexture = true;
		StartCoroutine (SelectTexture());
	}
	IEnumerator SelectTexture(){
		var www = new WWW("file://" + TextureURL);
		yield return www;
		for (int i = 0; i < Materials.Length; i++) {
			Materials[i].mainTexture = www.texture;
			Materials[i].mainTextureOffset = TextureOffset;
			Materials[i].mainTextureScale = TextureScale;
		}
	}
	
	public void SetScale(Vector3 setscale){
		ScaleVector = setscale;
		Scale = true;
	}
	
	public void CreatePhysicMaterial(float dynamicFriction, float staticFriction, float bounciness, int frictionCombine, int bounceCombine, float dynamicFriction2, float staticFriction2, Vector3 frictionDirection2){
		PhysicMaterial material = new PhysicMaterial();
		material.dynamicFriction = dynamicFriction;
		material.staticFriction = staticFriction;
		material.bounciness = bounciness;
		material.dynamicFriction2 = dynamicFriction2;
		material.staticFriction2 = staticFriction2;
		material.frictionDirection2 = frictionDirection2;
		// The dropdown index maps 0 to Average, 1 to Multiply, 2 to Minimum, and anything else to
		// Maximum. For example, 5 gives Maximum. The same mapping is used for bounce below.
		if(frictionCombine == 0){
			material.frictionCombine = PhysicMaterialCombine.Average;
		}
		else if(frictionCombine == 1){
			material.frictionCombine = PhysicMaterialCombine.Multiply;
		}
		else if(frictionCombine == 2){
			material.frictionCombine = PhysicMaterialCombine.Minimum;
		}
		else{
			material.frictionCombine = PhysicMaterialCombine.Maximum;
		}
		if(bounceCombine == 0){
			material.bounceCombine = PhysicMaterialCombine.Average;
		}
		else if(bounceCombine == 1){
			material.bounceCombine = PhysicMaterialCombine.Multiply;
		}
		else if(bounceCombine == 2){
			material.bounceCombine = PhysicMaterialCombine.Minimum;
		}
		else{
			material.bounceCombine = PhysicMaterialCombine.Maximum;
		}
		// A new material replaces this collider's current one on each call.
		transform.collider.material = material;
	}
	// FPSDragObject's messages: while held the body is kept at the anchor with the holder's rotation, and
	// on release it is let go with the push as its velocity.
	public void TakeObject(){
		rigidbody.isKinematic = true;
	}
	public void SetAparams(Vector3 anchor){
		transform.position = anchor;
	}
	public void SetRparams(Quaternion rotation){
		transform.rotation = rotation;
	}
	public void LeaveObject(Vector3 push){
		rigidbody.isKinematic = false;
		rigidbody.velocity = push;
	}
}
