/*
 * Runs the in-game menu of a sandbox scene. Most button handlers swap one iGUI list box or
 * container for its parent list. Tool buttons also set FunctionsWeapon.Function, copy their label
 * to FunctionTextPhone and switch SwitchGuns to weapon 1. Start picks the data folder by platform,
 * loads PNG textures and emitter file names from it, applies the stored language and, half a
 * second later, copies icons from an AssetsBundleLoadModels object found by tag. Spawn galleries
 * are built on first open as icon grids whose labels hold array indexes; a click parses the index
 * and instantiates that prefab where a ray from the screen centre hits. The pause menu resumes,
 * reloads, saves or loads the level through LevelSerializer, or unloads bundles and returns to the
 * menu.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using iGUI;

public class iGUICode_OnlyBegin : MonoBehaviour {

	/// <summary>
	/// Root folder for the Textures/, Emitter/ and Saves/ subfolders. On Android, Start replaces it
	/// with pathAndroid, and every later path is built from its value at the time of the call.
	/// </summary>
	public string pathEditor = "C:/TibersBox2/";
	public string pathAndroid = "//mnt/sdcard/TibersBox2/";
	
	/// <summary>
	/// These fields are public but hidden from the Inspector. Handlers and SetLanguage dereference
	/// them directly, so each must be set before its handler runs.
	/// </summary>
	[HideInInspector]
	public iGUILabel ComingSoon;
	
	//PhysicMaterial
	[HideInInspector]
	public iGUIButton FixedJoints;
	[HideInInspector]
	public iGUIButton PhysicMaterials;
	[HideInInspector]
	public iGUIButton PhysicMaterialBack;
	
	[HideInInspector]
	public iGUIListBox PhysicMaterialBox;
	//PHYSIC MATERIAL
	[HideInInspector]
	public iGUIDropDownList PhysicMaterialFrictionCombine;
	[HideInInspector]
	public iGUIDropDownList PhysicMaterialBounceCombine;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialDynamicFriction;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialStaticFriction;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialDynamicFriction2;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialStaticFriction2;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialBounciness;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialfrictionDirection2X;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialfrictionDirection2Y;
	[HideInInspector]
	public iGUIFloatHorizontalSlider PhysicMaterialfrictionDirection2Z;
	
	//RagDoll
	[HideInInspector]
	public iGUIScrollView RagdollScroll;
	[HideInInspector]
	public iGUIButton Ragdoll;
	[HideInInspector]
	public iGUIButton RagdollBack;
	[HideInInspector]
	public iGUIContainer RagdollContainer;
	/// <summary>
	/// RagdollUpdateList and the other private update flags mark a gallery or list as already
	/// built, so reopening a panel does not add a second set of icons or options.
	/// </summary>
	private bool RagdollUpdateList;
	/// <summary>
	/// Paired by index with RagdollModels: Ragdolls_Click gives icon i the texture at i, and
	/// CreateRagdolls spawns the model at i.
	/// </summary>
	public Texture[] RagdollModelsTexture;
	public GameObject[] RagdollModels;
	
	//AssetBundle 
	[HideInInspector]
	public iGUIContainer ImportModelsContainer;
	[HideInInspector]
	public iGUIButton ImportModels;
	[HideInInspector]
	public iGUIButton ImportModelsBack;
	
	[HideInInspector]
	public iGUIScrollView ImportModelsScroll;
	private bool ImportModelsUpdateList;
	public Texture[] ImportModelsIcon;
	public AssetBundle[] ImportModelsAssets;
	/// <summary>
	/// ImportModelsAsset overwrites this with the component found by tag. CreateImportModels and
	/// ExitButton_Click read its Bundles array.
	/// </summary>
	public AssetsBundleLoadModels LoadModels;
	
	//VehicleStandart
	[HideInInspector]
	public iGUIScrollView VehicleStandartScroll;
	[HideInInspector]
	public iGUIListBox VehiclesBox;
	[HideInInspector]
	public iGUIButton VehicleStandart;
	[HideInInspector]
	public iGUIButton VehicleStandartBack;
	[HideInInspector]
	public iGUIContainer VehicleStandartContainer;
	private bool UpdateVehicleStandartList;
	public Texture[] VehiclesStandartIcon;
	public GameObject[] VehiclesStandart;
	
	//SaveAndLoad
	[HideInInspector]
	public iGUIListBox LoadBox;
	private bool UpdateLoadList;
	[HideInInspector]
	public iGUIListBox SaveBox;
	[HideInInspector]
	public iGUITextfield SaveName;
	private string[] NameLoadGame;
	
	//Menu Inex
	[HideInInspector]
	public iGUIButton ResumeButton;
	[HideInInspector]
	public iGUIButton ResetButton;
	[HideInInspector]
	public iGUIButton SaveButton;
	[HideInInspector]
	public iGUIButton LoadButton;
	[HideInInspector]
	public iGUIButton ExitButton;
	[HideInInspector]
	public iGUIContainer PauseContainer;
	[HideInInspector]
	public iGUIButton NewSaveButton;
	
	//NpcsSpawner
	[HideInInspector]
	public iGUIListBox NPCsSpawnerBox;
	[HideInInspector]
	public iGUIIntHorizontalSlider NPCsSpawnerArray;
	[HideInInspector]
	public iGUIDropDownList NPCsSpawnerDropDown;
	[HideInInspector]
	public iGUIButton NPCsSpawner;
	[HideInInspector]
	public iGUIButton NPCsSpawnerBack;
	
	//Emitter
	[HideInInspector]
	public iGUIButton Emitter;
	[HideInInspector]
	public iGUIButton EmitterBack;
	[HideInInspector]
	public iGUIListBox EmitterBox;
	[HideInInspector]
	public iGUIDropDownList EmitterDropDown;
	/// <summary>
	/// Filled by ImportEmitter in parallel with EmitterNames, so entry i here is the full path of
	/// the file whose name is entry i there.
	/// </summary>
	public string[] EmitterURL;
	private bool EmitterUpdate;
	private string[] EmitterNames;
	
	//FPS
	[HideInInspector]
	public iGUIFloatHorizontalSlider FpsControllerSpeed;
	[HideInInspector]
	public iGUIFloatHorizontalSlider FpsControllerJump;
	[HideInInspector]
	public iGUISwitch FpsControllerFlyMode;
	
	//NPCS
	[HideInInspector]
	public iGUIListBox NPCsBox;
	public GameObject[] NPCsObjects;
	
	//NPCsStandart
	[HideInInspector]
	public iGUIButton NPCsStandart;
	[HideInInspector]
	public iGUIContainer NPCsStandartContainer;
	[HideInInspector]
	public iGUIButton NPCsStandartBack;
	[HideInInspector]
	public iGUIScrollView NPCsStandartScroll;
	private bool NPCsStandartUpdate;
	public Texture[] NPCsStandartObjectsIcon;
	public GameObject[] NPCsStandartObjects;
	
	//ModelsPanel
	[HideInInspector]
	public iGUIListBox ModelBox;
	
	//Primitives
	[HideInInspector]
	public iGUIContainer PrimitivesContainer;
	[HideInInspector]
	public iGUIButton Primitives;
	[HideInInspector]
	public iGUIButton PrimitivesBack;
	[HideInInspector]
	public iGUIScrollView PrimitivesScroll;
	private bool PrimitivesUpdateList;
	public GameObject[] PrimitivesObjects;
	public Texture[] PrimitivesObjectsIcon;
	
	//Render
	//TextureCreate
	[HideInInspector]
	public iGUIDropDownList TextureDropDown;
	[HideInInspector]
	public iGUIListBox TextureBox;
	[HideInInspector]
	public iGUIButton TextureButton;
	[HideInInspector]
	public iGUIButton TextureBack;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TextureTilingX;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TextureTilingY;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TextureOffsetX;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TextureOffsetY;
	private bool UpdateListTextureTexture;
	
	//Trails
	[HideInInspector]
	public iGUIButton Trails;
	[HideInInspector]
	public iGUIButton TrailsBack;
	[HideInInspector]
	public iGUIListBox TrailsBox;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TrailsEndSize;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TrailsStartSize;
	[HideInInspector]
	public iGUIFloatHorizontalSlider TrailsLenght;
	[HideInInspector]
	public iGUIDropDownList TrailsTextureDropDown;
	private bool UpdateListTextureTrails;

	//Colour
	[HideInInspector]
	public iGUIListBox ColourBox;
	[HideInInspector]
	public iGUIButton Colour;
	[HideInInspector]
	public iGUIButton ColourBack;
	[HideInInspector]
	public iGUIColorPicker ColourColor;
	
	//Thruster
	[HideInInspector]
	public iGUISwitch ThrusterToogleOn;
	[HideInInspector]
	public iGUISwitch ThrusterSound;
	[HideInInspector]
	public iGUIDropDownList ThrusterPush;
	[HideInInspector]
	public iGUIDropDownList ThrusterPull;
	[HideInInspector]
	public iGUIButton ThrusterBack;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ThrusterForce;
	[HideInInspector]
	public iGUIButton ThrusterButton;
	[HideInInspector]
	public iGUIListBox ThrusterBox;
	
	//Scale
	[HideInInspector]
	public iGUIFloatHorizontalSlider ScaleX;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ScaleY;
	[HideInInspector]
	public iGUIFloatHorizontalSlider ScaleZ;
	[HideInInspector]
	public iGUIListBox ScaleBox;
	[HideInInspector]
	public iGUIButton Scale;
	[HideInInspector]
	public iGUIButton ScaleBack;
	
	//Dynamite
	[HideInInspector]
	public iGUIListBox DynamiteBox;
	[HideInInspector]
	public iGUIDropDownList DynamiteKey;
	[HideInInspector]
	public iGUIButton Dynamite;
	[HideInInspector]
	public iGUIButton DynamiteBack;
	[HideInInspector]
	public iGUIFloatHorizontalSlider DynamiteDamage;
	[HideInInspector]
	public iGUIFloatHorizontalSlider DynamiteDelay;
	
	//Balloons
	[HideInInspector]
	public iGUIButton Balloons;
	[HideInInspector]
	public iGUIButton BalloonsBack;
	[HideInInspector]
	public iGUIListBox BalloonsBox;
	[HideInInspector]
	public iGUIFloatHorizontalSlider BalloonsRopeLenght;
	[HideInInspector]
	public iGUIFloatHorizontalSlider BalloonsForce;
	[HideInInspector]
	public iGUIColorPicker BalloonsColor;
	
	//Panels
	[HideInInspector]
	public iGUIListBox WorldBox;
	[HideInInspector]
	public iGUIListBox ConstructionBox;
	[HideInInspector]
	public iGUIListBox RenderBox;
	[HideInInspector]
	public iGUIPanel FpsControllerPanel;
	[HideInInspector]
	public iGUIPanel RenderPanel;
	[HideInInspector]
	public iGUIPanel WorldPanel;
	[HideInInspector]
	public iGUIPanel ConstructionPanel;
	[HideInInspector]
	public iGUITabPanel FunctionPanel;
	[HideInInspector]
	public iGUITabPanel GameObjectPanel;
	[HideInInspector]
	public iGUIContainer Box;
	[HideInInspector]
	public iGUIRoot root1;
	
	[HideInInspector]
	public iGUIButton Remover;
	
	/// <summary>
	/// Set by Awake to the component that ran it last; getInstance returns null until then.
	/// </summary>
	private static iGUICode_OnlyBegin instance;
	
	public enum TypeGame {Lite, Full}
	/// <summary>
	/// Start sets the save and load buttons passive when this is Lite.
	/// </summary>
	public TypeGame Version;
	/// <summary>
	/// Start forces this to false on Android, whatever the Inspector value.
	/// </summary>
	public bool KeyBoard;
	public TextMesh FunctionTextPhone;
	public FunctionsWeapon FunctionsWeapon;
	public SwitchGun SwitchGuns;
	public TouchLook LookCamera;
	public CharacterMotor CharacterMotorPlayer;
	
	//Custom Texture
	public Texture[] CustomTexture;
	public string[] CustomTextureUrl;
	string[] CustomTextureName;
	
	
	/// <summary>
	/// Awake runs before any Start in the scene, so other scripts can call getInstance from their
	/// own Start.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
	
	public static iGUICode_OnlyBegin getInstance(){
		return instance;
	}
	
	/// <summary>
	/// The platform check must come before the two imports, because both build their folders from
	/// pathEditor. ImportCustomTexture returns at its first yield, so ImportEmitter and the
	/// language setup run while textures are still loading.
	/// </summary>
	void Start () 
	{
		if(Version == TypeGame.Lite)
		{
			SaveButton.passive = true;
			LoadButton.passive = true;
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			KeyBoard = false;
			pathEditor = pathAndroid;
		}
		
		StartCoroutine(ImportCustomTexture());
		ImportEmitter();
		
		// PlayerPrefs.GetInt returns 0 when "Language" was never stored, so a first run gets
		// English.
		SelectLanguage(PlayerPrefs.GetInt("Language"));
		
		StartCoroutine(ImportModelsAsset());
	}
	
	void SelectLanguage(int languagenumber)
	{
		// Only 0 selects English. Any other value, for example 1 or 5, loads the Russian file.
		// SetLanguage then relabels the controls.
		if (languagenumber == 0)
			LanguageManager.LoadLanguageFile(Language.English);
		else
			LanguageManager.LoadLanguageFile(Language.Russian);
		
		StartCoroutine(SetLanguage());
	}
	
	IEnumerator SetLanguage(){
		// Relabelling starts two seconds after the language file is loaded. Each control's text is
		// then looked up by key. If any control here is unassigned, the coroutine stops there and
		// the labels after it keep their old text.
		yield return new WaitForSeconds(2.0f);
		
		Balloons.label.text = LanguageManager.GetText("Balloons");
		Dynamite.label.text = LanguageManager.GetText("Dynamite");
		// The Scale button shows the "Rotate" text, which matches Scale_Click selecting the Rotate
		// function.
		Scale.label.text = LanguageManager.GetText("Rotate");
		Remover.label.text = LanguageManager.GetText("Remover");
		ThrusterButton.label.text = LanguageManager.GetText("Thruster");
		Emitter.label.text = LanguageManager.GetText("Emitter");
		BalloonsBack.label.text = LanguageManager.GetText("Back");
		BalloonsRopeLenght.label.text = LanguageManager.GetText("BalloonsRopeLenght");
		BalloonsForce.label.text = LanguageManager.GetText("Force");
		DynamiteBack.label.text = LanguageManager.GetText("Back");
		DynamiteDamage.label.text = LanguageManager.GetText("Damage");
		DynamiteDelay.label.text = LanguageManager.GetText("Delay");
		EmitterBack.label.text = LanguageManager.GetText("Back");
		EmitterDropDown.label.text = LanguageManager.GetText("Emitter");
		ScaleBack.label.text = LanguageManager.GetText("Back");
		ThrusterBack.label.text = LanguageManager.GetText("Back");
		ThrusterPush.label.text = LanguageManager.GetText("Push");
		ThrusterPull.label.text = LanguageManager.GetText("Pull");
		ThrusterForce.label.text = LanguageManager.GetText("Force");
		ThrusterSound.label.text = LanguageManager.GetText("Sound");
		FpsControllerSpeed.label.text = LanguageManager.GetText("Speed");
		FpsControllerJump.label.text = LanguageManager.GetText("Jump");
		FpsControllerFlyMode.label.text = LanguageManager.GetText("FlyMode");
		Colour.label.text = LanguageManager.GetText("Colour");
		Trails.label.text = LanguageManager.GetText("Trails");
		TextureButton.label.text = LanguageManager.GetText("Texture");
		ColourBack.label.text = LanguageManager.GetText("Back");
		TextureBack.label.text = LanguageManager.GetText("Back");
		TextureDropDown.label.text = LanguageManager.GetText("Texture");
		TrailsBack.label.text = LanguageManager.GetText("Back");
		TrailsTextureDropDown.label.text = LanguageManager.GetText("Texture");
		TrailsLenght.label.text = LanguageManager.GetText("Lenght");
		TrailsStartSize.label.text = LanguageManager.GetText("TrailsStartSize");
		TrailsEndSize.label.text = LanguageManager.GetText("TrailsEndSize");
		
		NPCsSpawnerBack.label.text = LanguageManager.GetText("Back");
		NPCsSpawnerArray.label.text = LanguageManager.GetText("Number");
		
		
		// FunctionPanel needs at least five titles. Index 4 is the tab that
		// FunctionPanel_TabChange treats as a jump to GameObjectPanel.
		FunctionPanel.titles[0].text = LanguageManager.GetText("Construction");
		FunctionPanel.titles[1].text = LanguageManager.GetText("FPSController");
		FunctionPanel.titles[2].text = LanguageManager.GetText("Render");
		FunctionPanel.titles[3].text = LanguageManager.GetText("World");
		FunctionPanel.titles[4].text = LanguageManager.GetText("GameObjects");
		
		Primitives.label.text = LanguageManager.GetText("Primitives");
		PrimitivesBack.label.text = LanguageManager.GetText("Back");
		NPCsStandart.label.text = LanguageManager.GetText("Standart");
		NPCsStandartBack.label.text = LanguageManager.GetText("Back");
		
		
		// Title 3 is the tab that GameObjectPanel_TabChange treats as a jump back to
		// FunctionPanel.
		GameObjectPanel.titles[0].text = LanguageManager.GetText("Models");
		GameObjectPanel.titles[2].text = LanguageManager.GetText("Vehicles");
		GameObjectPanel.titles[3].text = LanguageManager.GetText("Functions");
		
		
		ResumeButton.label.text = LanguageManager.GetText("Resume");
		ResetButton.label.text = LanguageManager.GetText("Reset");
		SaveButton.label.text = LanguageManager.GetText("SaveGame");
		LoadButton.label.text = LanguageManager.GetText("Load");
		ExitButton.label.text = LanguageManager.GetText("Exit");
		NewSaveButton.label.text = LanguageManager.GetText("SaveGame");
		
		VehicleStandartBack.label.text = LanguageManager.GetText("Back");
		VehicleStandart.label.text = LanguageManager.GetText("Standart");
	}
	
	/// <summary>
	/// Collects the *.tb2e files of the Emitter folder into EmitterNames (name with extension) and
	/// EmitterURL (full path). It runs only from Start, so files added later are not listed.
	/// </summary>
	void ImportEmitter()
	{
		// A missing Emitter folder is created, so its listing is empty rather than an error.
		DirectoryInfo emitterdir = new DirectoryInfo(pathEditor + "Emitter/");
		emitterdir.Create();
		FileInfo[] urlEmitter = emitterdir.GetFiles("*.tb2e");
		
		// An empty folder gives zero-length arrays, and Emitter_Click then adds no options.
		EmitterURL = new string[urlEmitter.Length];
		EmitterNames = new string[urlEmitter.Length];
		
		for(int i = 0; i < EmitterURL.Length; i++)
		{
			EmitterNames[i] = urlEmitter[i].Name;
			EmitterURL[i] = urlEmitter[i].FullName;
		}
	}
	
	private IEnumerator ImportModelsAsset()
	{
		// The lookup runs half a second after Start. If no object is tagged LoadModels by then,
		// FindGameObjectWithTag returns null and the GetComponent call fails.
		yield return new WaitForSeconds(0.5f);
		
		LoadModels = GameObject.FindGameObjectWithTag("LoadModels").GetComponent<AssetsBundleLoadModels>();
		
		// Copies the icons element by element into a new array of the same length and order, so
		// icon i in the import gallery spawns LoadModels.Bundles[i].
		ImportModelsIcon = new Texture[LoadModels.Icons.Length];
		
		for(int i = 0; i < ImportModelsIcon.Length; i++)
		{
			ImportModelsIcon[i] = LoadModels.Icons[i];
		}
	}
	
	IEnumerator ImportCustomTexture()
	{
		DirectoryInfo textureDir = new DirectoryInfo(pathEditor + "Textures/");
		textureDir.Create();
		FileInfo[] customtextureInfo = textureDir.GetFiles("*.png");
		
		CustomTexture = new Texture[customtextureInfo.Length];
		CustomTextureUrl = new string[customtextureInfo.Length];
		CustomTextureName = new string[customtextureInfo.Length];
		
		for(int i = 0; i < CustomTextureUrl.Length; i++){
			// Example: "stone.png" has length 9, so NameNumbers is 5 and Remove(5, 4) leaves
			// "stone".
			int NameNumbers = customtextureInfo[i].Name.Length - 4;
			CustomTextureName[i] = customtextureInfo[i].Name.Remove(NameNumbers, 4);
			CustomTextureUrl[i] = customtextureInfo[i].FullName;
			WWW www = new WWW("file://" + CustomTextureUrl[i]);
			// Suspends until this file is read, so CustomTexture[i] stays null until its turn
			// comes.
			yield return www;
			CustomTexture[i] = www.texture;
		}
	}
	
	/// <summary>
	/// Shows the balloon settings in place of the construction list and selects the Balloons
	/// function. It also puts the button's current label on FunctionTextPhone and selects weapon 1
	/// unless it is already active. The other tool handlers follow the same steps.
	/// </summary>
	public void Balloons_Click(iGUIButton caller)
	{
		BalloonsBox.enabled = true;
		ConstructionBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Balloons;
		
		FunctionTextPhone.text = Balloons.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	/// <summary>
	/// The Back handlers only swap the boxes back; the selected function and weapon stay as they
	/// were.
	/// </summary>
	public void BalloonsBack_Click(iGUIButton caller)
	{
		BalloonsBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	
	//Dynamite
	public void DynamiteBack_Click(iGUIButton caller)
	{
		DynamiteBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	
	public void Dynamite_Click(iGUIButton caller)
	{
		DynamiteBox.enabled = true;
		ConstructionBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Dynamite;
		
		FunctionTextPhone.text = Dynamite.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	
	//Scale
	public void Scale_Click(iGUIButton caller)
	{
		ConstructionBox.enabled = false;
		ScaleBox.enabled = true;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Rotate;
		
		FunctionTextPhone.text = Scale.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	public void ScaleBack_Click(iGUIButton caller)
	{
		ConstructionBox.enabled = true;
		ScaleBox.enabled = false;
	}
	//Remover
	public void Remover_Click(iGUIButton caller)
	{
		// Remover has no settings box, so only the function, text and weapon change.
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Remover;
		FunctionTextPhone.text = Remover.label.text;
		
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	//Thruster
	public void ThrusterBack_Click(iGUIButton caller)
	{
		ThrusterBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	
	/// <summary>
	/// Keeps push and pull on different entries when their indexes clash. A clash at 0 moves push
	/// to 1, a clash at 8 moves it to 7, and any other clash sets push to pull + 1. For example,
	/// both at 3 gives push 4.
	/// </summary>
	public void ThrusterPush_ValueChange(iGUIDropDownList caller)
	{
		if(ThrusterPush.selectedIndex == ThrusterPull.selectedIndex){
			if(ThrusterPush.selectedIndex == 0)
			{
				ThrusterPush.selectedIndex = 1;
			}else if(ThrusterPush.selectedIndex == 8)
			{
				ThrusterPush.selectedIndex = 7;
			}else
			{
				ThrusterPush.selectedIndex = ThrusterPull.selectedIndex + 1;
			}
		}
	}
	
	/// <summary>
	/// Same rule with the roles swapped. A clash at 0 moves pull to 1, a clash at 8 moves it to 7,
	/// and any other clash sets pull to push + 1. For example, both at 5 gives pull 6.
	/// </summary>
	public void ThrusterPull_ValueChange(iGUIDropDownList caller)
	{
		if(ThrusterPull.selectedIndex == ThrusterPush.selectedIndex){
			if(ThrusterPull.selectedIndex == 0)
			{
				ThrusterPull.selectedIndex = 1;
			}else if(ThrusterPull.selectedIndex == 8)
			{
				ThrusterPull.selectedIndex = 7;
			}else
			{
				ThrusterPull.selectedIndex = ThrusterPush.selectedIndex + 1;
			}
		}
	}
	
	public void ThrusterButton_Click(iGUIButton caller)
	{
		ThrusterBox.enabled = true;
		ConstructionBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Thruster;
		
		FunctionTextPhone.text = ThrusterButton.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	
	
	
	
	//Render
	public void Colour_Click(iGUIButton caller)
	{
		ColourBox.enabled = true;
		RenderBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Colour;
		
		FunctionTextPhone.text = Colour.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	public void ColourBack_Click(iGUIButton caller)
	{
		ColourBox.enabled = false;
		RenderBox.enabled = true;
	}
	
	//Trails
	public void TrailsBack_Click(iGUIButton caller)
	{
		TrailsBox.enabled = false;
		RenderBox.enabled = true;
	}
	
	public void Trails_Click(iGUIButton caller)
	{
		TrailsBox.enabled = true;
		RenderBox.enabled = false;
		
		// The dropdown is filled again on each open until every texture has loaded, then kept.
		if(!UpdateListTextureTrails){
		TrailsTextureDropDown.removeAll();
			for(int i = 0; i < CustomTextureName.Length; i++){
				TrailsTextureDropDown.addOption(CustomTextureName[i]);
				// options[i] is the option just added, because removeAll emptied the list first.
				// Textures still loading are null here and get an image on a later open.
				TrailsTextureDropDown.options[i].image = CustomTexture[i];
			}
		}
		// IndexOf returns -1 when no entry is null, so the flag turns true only once every texture
		// is loaded. With no PNG files the array is empty, and the flag turns true on the first
		// open.
		UpdateListTextureTrails = System.Array.IndexOf(CustomTexture, null) < 0;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Trails;
		
		FunctionTextPhone.text = Trails.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	public void TextureBack_Click(iGUIButton caller)
	{
		TextureBox.enabled = false;
		RenderBox.enabled = true;
	}
	
	/// <summary>
	/// Uses the same fill-until-loaded scheme as Trails_Click, but for TextureDropDown and the
	/// Textures function.
	/// </summary>
	public void TextureButton_Click(iGUIButton caller)
	{
		TextureBox.enabled = true;
		RenderBox.enabled = false;
		
		if(!UpdateListTextureTexture){
			TextureDropDown.removeAll();
			for(int i = 0; i < CustomTextureName.Length; i++){
				TextureDropDown.addOption(CustomTextureName[i]);
				TextureDropDown.options[i].image = CustomTexture[i];
			}
		}
		UpdateListTextureTexture = System.Array.IndexOf(CustomTexture, null) < 0;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Textures;
		
		FunctionTextPhone.text = TextureButton.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	//Add Primitives
	public void PrimitivesBack_Click(iGUIButton caller)
	{
		PrimitivesContainer.enabled = false;
		ModelBox.enabled = true;
	}
	
	/// <summary>
	/// Casts a ray through the screen centre of the look camera, reaching up to 100 units. On a
	/// hit, the icon's label, set to its index by Primitives_Click, picks the prefab, which is
	/// placed at the hit point with no rotation. A miss spawns nothing. The int form of
	/// Random.Range excludes its maximum, so the suffix runs from 0 to 999.
	/// </summary>
	public void CreatePrimitives(iGUIElement caller)
	{
		Ray ray = LookCamera.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2,0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100.0f)) {
			GameObject Primitive = Instantiate(PrimitivesObjects[int.Parse(caller.label.text)],hit.point,Quaternion.identity) as GameObject;
			Primitive.name = "Primitives" + Random.Range(0,1000);
		}
	}
	public void Primitives_Click(iGUIButton caller)
	{
		PrimitivesContainer.enabled = true;
		ModelBox.enabled = false;
		// Builds the grid on the first open only. rows stays 1 for up to ten icons; above that it
		// is the count divided by ten, rounded up, so 23 icons give 3 rows and an icon height and
		// first y of 0.1. The scroll area height is set to rows.
		if(!PrimitivesUpdateList){
			int i = 0;
			float PositionX = 0.1f;
			float rows = 1;
			if(PrimitivesObjectsIcon.Length > 10){
				rows = Mathf.Ceil(PrimitivesObjectsIcon.Length/10f);
			}
			float iconHeight = 0.3f/rows;
			float PositionY = 0.3f/rows;
			PrimitivesScroll.setAreaHeight(rows);
			for(;i < PrimitivesObjectsIcon.Length; i++) {
				iGUIImage icon = PrimitivesScroll.addElement<iGUIImage>();
				// The index stored in the label is what CreatePrimitives parses back to choose the
				// prefab.
				icon.label.text = i.ToString();
				icon.clickCallback +=CreatePrimitives;
				icon.setPositionAndSize(new Rect(PositionX, PositionY, 0.15f, iconHeight));
				icon.image = PrimitivesObjectsIcon[i];
				
				// When an icon sits at x 0.9, the next one restarts at 0.1 (-0.1 plus the 0.2
				// step), 0.5/rows further down.
				if(PositionX == 0.9f)
				{
					PositionX = -0.1f;
					PositionY += 0.5f/rows;
				}
				PositionX+= 0.2f;
			}
		}
		PrimitivesUpdateList = true;
	}
	
	public void NPCsStandartBack_Click(iGUIButton caller)
	{
		NPCsBox.enabled = true;
		NPCsStandartContainer.enabled = false;
	}
	
	public void NPCsStandart_Click(iGUIButton caller)
	{
		NPCsBox.enabled = false;
		NPCsStandartContainer.enabled = true;
		// Same one-time grid as Primitives_Click, up to ten icons per computed row, but the row
		// step is 0.55/rows. Clicks go to CreateStandartNPCs.
		if(!NPCsStandartUpdate){
			int i = 0;
			float PositionX = 0.1f;
			float rows = 1;
			if(NPCsStandartObjectsIcon.Length > 10){
				rows = Mathf.Ceil(NPCsStandartObjectsIcon.Length/10f);
			}
			float iconHeight = 0.3f/rows;
			float PositionY = 0.3f/rows;
			NPCsStandartScroll.setAreaHeight(rows);
			for(;i < NPCsStandartObjectsIcon.Length; i++) {
				iGUIImage icon = NPCsStandartScroll.addElement<iGUIImage>();
				icon.label.text = i.ToString();
				icon.clickCallback +=CreateStandartNPCs;
				icon.setPositionAndSize(new Rect(PositionX, PositionY, 0.15f, iconHeight));
				icon.image = NPCsStandartObjectsIcon[i];
				
				if(PositionX == 0.9f)
				{
					PositionX = -0.1f;
					PositionY += 0.55f/rows;
				}
				PositionX+= 0.2f;
			}
		}
		NPCsStandartUpdate = true;
	}
	
	/// <summary>
	/// Spawns NPCsStandartObjects[index] at the point hit by the screen-centre ray within 100
	/// units, with no renaming.
	/// </summary>
	public void CreateStandartNPCs(iGUIElement caller)
	{
		Ray ray = LookCamera.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2,0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100.0f)) {
			Instantiate(NPCsStandartObjects[int.Parse(caller.label.text)],hit.point,Quaternion.identity);
		}
	}
	
	//Tabs
	public void GameObjectPanel_TabChange(iGUITabPanel caller)
	{
		if(GameObjectPanel.activePanel == 3){
			GameObjectPanel.enabled = false;
			FunctionPanel.enabled = true;
			FunctionPanel.activePanel = 0;
		}
	}
	
	public void FunctionPanel_TabChange(iGUITabPanel caller)
	{
		// Tab 4 is the reverse link back to GameObjectPanel's first tab.
		if(FunctionPanel.activePanel == 4){
			FunctionPanel.enabled = false;
			GameObjectPanel.enabled = true;
			GameObjectPanel.activePanel = 0;
		}
	}
	
	public void FpsControllerSpeed_ValueChange(iGUIFloatHorizontalSlider caller)
	{
		// The slider value is scaled by 30, so 0.5 gives a maxForwardSpeed of 15.
		CharacterMotorPlayer.maxForwardSpeed = FpsControllerSpeed.value * 30;
	}
	
	public void FpsControllerJump_ValueChange(iGUIFloatHorizontalSlider caller)
	{
		// The slider value is scaled by 5, so 0.4 gives a baseHeight of 2.
		CharacterMotorPlayer.baseHeight = FpsControllerJump.value * 5;
	}	
	
	public void FpsControllerFlyMode_ValueChange(iGUISwitch caller)
	{
		// Fly mode on stops character control and sets gravity to 0. Off restores control and a
		// gravity of 20.
		if(FpsControllerFlyMode.value)
		{
			CharacterMotorPlayer.canControl = false;
			CharacterMotorPlayer.movement.gravity = 0;
		}else if(!FpsControllerFlyMode.value)
		{
			CharacterMotorPlayer.canControl = true;
			CharacterMotorPlayer.movement.gravity = 20;
		}
	}	
	
	//Emitter
	public void EmitterBack_Click(iGUIButton caller)
	{
		EmitterBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	
	public void Emitter_Click(iGUIButton caller)
	{
		EmitterBox.enabled = true;
		ConstructionBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.Emitter;
		
		FunctionTextPhone.text = Emitter.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
		
		// Emitter names are added only on the first open; later opens keep the existing options.
		if(!EmitterUpdate)
		{
			for(int i = 0; i < EmitterNames.Length; i++)
			{
				EmitterDropDown.addOption(EmitterNames[i]);
			}
		}
		
		EmitterUpdate = true;
	}
	
	//Npcs Spawner
	public void NPCsSpawnerBack_Click(iGUIButton caller)
	{
		NPCsSpawnerBox.enabled = false;
		WorldBox.enabled = true;
	}
	
	public void NPCsSpawner_Click(iGUIButton caller)
	{
		NPCsSpawnerBox.enabled = true;
		WorldBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.NPCsSpawner;
		
		FunctionTextPhone.text = NPCsSpawner.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	//Save And Load
	public void ResumeButton_Click(iGUIButton caller)
	{
		// Hides the pause UI and root, turns looking back on and restores normal time.
		Box.enabled = false;
		PauseContainer.enabled = false;
		root1.enabled = false;
		LookCamera.EnabledLook = true;
		Time.timeScale = 1;
	}
	
	public void ResetButton_Click(iGUIButton caller)
	{
		// Time.timeScale is global and survives a scene load, so it is reset before reloading this
		// scene.
		Time.timeScale = 1;
		Application.LoadLevel("OnlyBegin");
	}
	
	public void SaveButton_Click(iGUIButton caller)
	{
		// Toggles the save box and always closes the load box, so only one is open at a time.
		SaveBox.enabled = !SaveBox.enabled;
		LoadBox.enabled = false;
	}
	
	public void NewSaveButton_Click(iGUIButton caller)
	{
		// An empty name does nothing. Otherwise the load list is emptied and its flag cleared, so
		// the next LoadButton_Click rereads the Saves folder, including the new file.
		if(SaveName.value.Length > 0){
			LoadBox.removeAll();
			UpdateLoadList = false;
			LookCamera.EnabledLook = true;
			
			// The file name starts with a date and time in 24-hour form (HH), e.g.
			// 05.03.24_14.07.09_name.
			string dateTime = System.DateTime.Now.ToString("dd.MM.yy_HH.mm.ss");
			// Looking is enabled while the level is serialized and disabled again afterwards.
			LevelSerializer.SerializeLevelToFile(dateTime + "_" + SaveName.value, pathEditor + "Saves/");
			LookCamera.EnabledLook = false;
		}
	}
	
	public void LoadButton_Click(iGUIButton caller)
	{
		LoadBox.enabled = !LoadBox.enabled;
		SaveBox.enabled = false;
		// Lists each *.tb2 file in Saves as a list-item button labelled with its file name, but
		// only while the flag is clear. LoadGame reads that label back as the file to open.
		if(!UpdateLoadList){
			DirectoryInfo savedirLoad = new DirectoryInfo(pathEditor + "Saves/");
			FileInfo[] urlLoad = savedirLoad.GetFiles("*.tb2");
			
			for(int i = 0; i < urlLoad.Length; i++)
			{
				iGUIButton ButtonLoad = LoadBox.addElement<iGUIButton>();
				ButtonLoad.clickCallback += LoadGame;
				ButtonLoad.label.text = urlLoad[i].Name;
				ButtonLoad.type = iGUIButtonType.ListItem;
			}
		}
		UpdateLoadList = true;
	}
	
	void LoadGame(iGUIElement caller)
	{
		// Restores time and looking, then loads the save named by the clicked button from the
		// Saves folder.
		Time.timeScale = 1;
		LookCamera.EnabledLook = true;
		LevelSerializer.LoadSavedLevelFromFile(caller.label.text, pathEditor + "Saves/");
	}
	
	public IEnumerator ExitButton_Click(iGUIButton caller)
	{
		
		// WaitForSeconds counts scaled time, so the time scale is restored first; otherwise the
		// wait would never end while the game is paused. Unload(true) also destroys objects loaded
		// from each bundle.
		Time.timeScale = 1;
		for(int i = 0; i < LoadModels.Bundles.Length; i++)
		{
			LoadModels.Bundles[i].Unload(true);
		}
		yield return new WaitForSeconds(1.0f);
		
		Destroy(LoadModels.gameObject);
		
		
		Application.LoadLevel("Menu");
		
	}
	
	public void VehicleStandartBack_Click(iGUIButton caller)
	{
		VehicleStandartContainer.enabled = false;
		VehiclesBox.enabled = true;
	}
	
	public void VehicleStandart_Click(iGUIButton caller)
	{
		// One-time grid like the others, but rows are counted per five icons. For example, 7 icons
		// give 2 rows, with an icon height and first y of 0.15. The container is shown only after
		// the grid is built.
		if(!UpdateVehicleStandartList){
			int i = 0;
			float PositionX = 0.1f;
			float rows = 1;
			if(VehiclesStandartIcon.Length > 5){
				rows = Mathf.Ceil(VehiclesStandartIcon.Length/5f);
			}
			float iconHeight = 0.3f/rows;
			float PositionY = 0.3f/rows;
			VehicleStandartScroll.setAreaHeight(rows);
			for(;i < VehiclesStandartIcon.Length; i++) {
				iGUIImage icon = VehicleStandartScroll.addElement<iGUIImage>();
				icon.label.text = i.ToString();
				icon.clickCallback +=CreateStandartVehicles;
				icon.setPositionAndSize(new Rect(PositionX, PositionY, 0.15f, iconHeight));
				icon.image = VehiclesStandartIcon[i];
				
				if(PositionX == 0.9f)
				{
					PositionX = -0.1f;
					PositionY += 0.55f/rows;
				}
				PositionX+= 0.2f;
			}
		}
		UpdateVehicleStandartList = true;
		VehicleStandartContainer.enabled = true;
		VehiclesBox.enabled = false;
	}
	
	/// <summary>
	/// Spawns VehiclesStandart[index] at the point hit by the screen-centre ray within 100 units.
	/// </summary>
	void CreateStandartVehicles(iGUIElement caller)
	{
		Ray ray = LookCamera.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2,0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100.0f)) {
			Instantiate(VehiclesStandart[int.Parse(caller.label.text)],hit.point,Quaternion.identity);
		}
	}
	
	
	//import AssetBundle
	public void ImportModels_Click(iGUIButton caller)
	{
		ModelBox.enabled = false;
		ImportModelsContainer.enabled = true;
		
		// Builds the imported-model grid once from ImportModelsIcon, with five icons per computed
		// row as in VehicleStandart_Click.
		if(!ImportModelsUpdateList)
		{
			int i = 0;
			float PositionX = 0.1f;
			float rows = 1;
			if(ImportModelsIcon.Length > 5){
				rows = Mathf.Ceil(ImportModelsIcon.Length/5f);
			}
			float iconHeight = 0.3f/rows;
			float PositionY = 0.3f/rows;
			ImportModelsScroll.setAreaHeight(rows);
			for(;i < ImportModelsIcon.Length; i++) {
				iGUIImage icon = ImportModelsScroll.addElement<iGUIImage>();
				icon.label.text = i.ToString();
				icon.clickCallback +=CreateImportModels;
				icon.setPositionAndSize(new Rect(PositionX, PositionY, 0.15f, iconHeight));
				icon.image = ImportModelsIcon[i];
				
				if(PositionX == 0.9f)
				{
					PositionX = -0.1f;
					PositionY += 0.55f/rows;
				}
				PositionX+= 0.2f;
			}
		}
		ImportModelsUpdateList = true;
	}
	
	/// <summary>
	/// Instantiates the main asset of bundle i at the hit point. A result not on layer 14 is moved
	/// to layer 11 and given a FunctionsGameObject component, plus a Rigidbody if it has none. A
	/// result on layer 14 is left as built.
	/// </summary>
	void CreateImportModels(iGUIElement caller)
	{
		Ray ray = LookCamera.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2,0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100.0f)) {
			GameObject Models = Instantiate(LoadModels.Bundles[int.Parse(caller.label.text)].mainAsset,hit.point,Quaternion.identity) as GameObject;
			
			if(Models.layer != 14){
				Models.layer = 11;
				Models.AddComponent<FunctionsGameObject>();
				if(!Models.rigidbody){
					Models.AddComponent<Rigidbody>();
				}
			}	
		}
	}
	
	public void ImportModelsBack_Click(iGUIButton caller)
	{
		ModelBox.enabled = true;
		ImportModelsContainer.enabled = false;
	}
	
	//RagDoll
	public void RagdollBack_Click(iGUIButton caller)
	{
		RagdollContainer.enabled = false;
		ModelBox.enabled = true;
		
	}
	
	public void Ragdolls_Click(iGUIButton caller)
	{
		RagdollContainer.enabled = true;
		ModelBox.enabled = false;
		// Same one-time grid with ten icons per computed row, but it counts RagdollModels and sets
		// its flag inside the block.
		if(!RagdollUpdateList){
			int i = 0;
			float PositionX = 0.1f;
			float rows = 1;
			if(RagdollModels.Length > 10){
				rows = Mathf.Ceil(RagdollModels.Length/10f);
			}
			float iconHeight = 0.3f/rows;
			float PositionY = 0.3f/rows;
			RagdollScroll.setAreaHeight(rows);
			for(;i < RagdollModels.Length; i++) {
				iGUIImage icon = RagdollScroll.addElement<iGUIImage>();
				icon.label.text = i.ToString();
				icon.clickCallback +=CreateRagdolls;
				icon.setPositionAndSize(new Rect(PositionX, PositionY, 0.15f, iconHeight));
				icon.image = RagdollModelsTexture[i];
				
				if(PositionX == 0.9f)
				{
					PositionX = -0.1f;
					PositionY += 0.55f/rows;
				}
				PositionX+= 0.2f;
			}
			RagdollUpdateList = true;
		}
	}	
	
	/// <summary>
	/// Spawns RagdollModels[index] at the point hit by the screen-centre ray within 100 units.
	/// </summary>
	public void CreateRagdolls(iGUIElement caller)
	{
		Ray ray = LookCamera.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2,0));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100.0f)) {
			Instantiate(RagdollModels[int.Parse(caller.label.text)],hit.point,Quaternion.identity);
		}
	}
	
	//PhysicMaterialIntial
	public void PhysicMaterialBack_Click(iGUIButton caller)
	{
		PhysicMaterialBox.enabled = false;
		ConstructionBox.enabled = true;
	}
	
	/// <summary>
	/// Opens the physic material settings and selects the CreatePhysicMaterial function, with the
	/// same text and weapon steps as the other tools.
	/// </summary>
	public void PhysicMaterials_Click(iGUIButton caller)
	{
		PhysicMaterialBox.enabled = true;
		ConstructionBox.enabled = false;
		
		FunctionsWeapon.Function = FunctionsWeapon.Functions.CreatePhysicMaterial;
		
		FunctionTextPhone.text = PhysicMaterials.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
	}
	
	/// <summary>
	/// Fixed joints have no settings box, so only the function, text and weapon change.
	/// </summary>
	public void FixedJoints_Click(iGUIButton caller)
	{
		FunctionsWeapon.Function = FunctionsWeapon.Functions.FixedJoints;
		
		FunctionTextPhone.text = FixedJoints.label.text;
		if(SwitchGuns.selectedWeapon != 1){
			SwitchGuns.SelectWeapon(1);
		}
		
	}
}
