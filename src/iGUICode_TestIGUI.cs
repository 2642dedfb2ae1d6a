/*
 * Holds references to iGUI components placed in the designer and hidden from the inspector, and
 * gives access to the instance that ran Awake last through getInstance.
 */
using UnityEngine;
using iGUI;

public class iGUICode_TestIGUI : MonoBehaviour {
	#region Placed components
		[HideInInspector()]
		public  iGUIProgressBar progressBar1;
		[HideInInspector()]
		public iGUIDropDownList dropDownList1;
		[HideInInspector()]
		public iGUISwitch switch1;
		[HideInInspector()]
		public iGUIButton button1;
		[HideInInspector()]
		public iGUIFloatHorizontalSlider floatHorizontalSlider1;
		[HideInInspector()]
		public iGUIRoot root1;
	#endregion Placed components
	
	#region Code
		/// <summary>
		/// Null until an Awake runs; each later Awake replaces it.
		/// </summary>
		private static iGUICode_TestIGUI instance;
		void Awake () {
			instance = this;
		}
		public static iGUICode_TestIGUI getInstance () {
			return instance;
		}
	#endregion Code
}
