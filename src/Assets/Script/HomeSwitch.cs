/*
 * Loads theme prefabs into nine separate slots, eases the camera between preset transforms, and
 * switches the frame rate and time scale for power saving. Camera steps raise the frame rate and
 * resume time. LateUpdate lowers the rate and freezes time once the camera settles near its
 * preset. Touch strings in the form "x,y" are flipped vertically and passed to
 * TouchDetector.instance. Awake must run first, since it caches the transform and picks the
 * starting preset.
 */
using UnityEngine;

public class HomeSwitch : MonoBehaviour {
	
	
	/// <summary>
	/// Each currentThemeN holds the object made by the matching SwitchThemeN, so a switch replaces
	/// only that slot; Awake loads only the first three defaults.
	/// </summary>
	private GameObject currentTheme;
	public string defaultTheme;
	
	private GameObject currentTheme1;
	public string defaultTheme1;
	
	private GameObject currentTheme2;
	public string defaultTheme2;
	
	private GameObject currentTheme3;
	public string defaultTheme3;
	
	private GameObject currentTheme4;
	public string defaultTheme4;

	private GameObject currentTheme5;
	public string defaultTheme5;
	
	private GameObject currentTheme6;
	public string defaultTheme6;
	
	private GameObject currentTheme7;
	public string defaultTheme7;
	
	private GameObject currentTheme8;
	public string defaultTheme8;
	
	
	public int staticFPS = 5;
	public int dynamicFPS = 25;	
	public float distanceToChangeFPS = 0.1f;
	public bool usePowerSaveMode = true;
	
	public float scaleFactor = 4.0f;
	
	
	//CAM STUFF
	private Vector3 newPosition;
	
	private float camOffsetFactor = 0.5f;
	public float camSpeed = 0.1f;
	
	public TextMesh touchCoord;
	
	public Transform[] offsetTransform;
	
	private int currentIndex;
	
	private Transform t;
	
	
	
	void Awake()
	{	
		t = transform;
		Application.targetFrameRate = staticFPS;
		
		Debug.Log("frame"+Application.targetFrameRate);
		
		SwitchTheme(defaultTheme);
		
		SwitchTheme1(defaultTheme1);
		
		SwitchTheme2(defaultTheme2);
		
		// Starts at the third preset, or at the last one if there are fewer: 5 presets give 2, 2
		// give 1, and an empty array gives -1, which LateUpdate never reads.
		currentIndex = offsetTransform.Length > 2 ? 2 : offsetTransform.Length - 1;
		
		
	}
	
	void LateUpdate()
	{
		
		if(offsetTransform.Length > 0) //skip when no camera offsets are set.
		{
			// Covers the fraction camSpeed of the remaining gap each frame without time scaling,
			// so the move continues while Time.timeScale is 0; with 0.1, the gap shrinks to 90%
			// per frame.
			t.position = Vector3.Lerp(t.position,offsetTransform[currentIndex].position,camSpeed);
			t.rotation = Quaternion.Slerp(t.rotation,offsetTransform[currentIndex].rotation,camSpeed);
			
			
			
			// The frame-rate check lets the drop to the static rate happen once, not on every
			// settled frame.
			if(usePowerSaveMode && Vector3.Distance(t.position,offsetTransform[currentIndex].position) <= distanceToChangeFPS && Application.targetFrameRate == dynamicFPS)
			{
				Application.targetFrameRate = staticFPS;
				Time.timeScale = 0;
				Debug.Log("using static FPS");
			}
		}
	}
	
	public void SetCamOffset(string offset)
	{
		float.TryParse(offset,out camOffsetFactor);
	}
	/// <summary>
	/// RIGHT steps back and LEFT steps forward, wrapping around: with 4 presets, 0 plus RIGHT gives
	/// 3, and 3 plus LEFT gives 0. Any other string keeps the index but still restores the dynamic
	/// rate below.
	/// </summary>
	public void SetSimulateCamOffset(string swipe)
	{
		if(swipe == "RIGHT")
		{
			currentIndex--;
			if(currentIndex < 0)
			{
				currentIndex = offsetTransform.Length - 1;
			}
			
		}else if(swipe == "LEFT")
		{
			currentIndex++;
			if(currentIndex > offsetTransform.Length - 1)
			{
				currentIndex = 0;
			}
		}
			
		
		
		if(usePowerSaveMode && Application.targetFrameRate != dynamicFPS)
		{
		
			Application.targetFrameRate = dynamicFPS;
			Time.timeScale = 1;
			Debug.Log("using dynamic FPS");
		}
		
	}	
	/// <summary>
	/// Finds the object by name and toggles only its renderer, so it stays active.
	/// </summary>
	public void TurnOnAsset(string assetName)
	{	
		GameObject go = GameObject.Find(assetName);
		go.renderer.enabled = true;
	}
	
	public void TurnOffAsset(string assetName)
	{		
		GameObject go = GameObject.Find(assetName);
		go.renderer.enabled = false;

	}

	/// <summary>
	/// TryParse writes 0 when the string can't be parsed; the value is used the next time the
	/// static rate is applied.
	/// </summary>
	public void SetStaticFPS(string fps)
	{
		int.TryParse(fps,out staticFPS);
	}
	
	public void TurnPowerSaverMode(string useMode)
	{		
		
		Debug.Log("Trying to set power save mode");
		// A value that can't be parsed becomes false, which takes the dynamic branch.
		bool.TryParse(useMode,out usePowerSaveMode);
		Debug.Log("PowerSave Mode enabled: "+ (usePowerSaveMode ? "YES" : "NO"));
		
		if(usePowerSaveMode)
		{
		
			// Applies the state now instead of waiting for LateUpdate.
			if(Vector3.Distance(t.position,offsetTransform[currentIndex].position) <= distanceToChangeFPS)
			{
				Application.targetFrameRate = staticFPS;
				Time.timeScale = 0;
			}else{
				
				Application.targetFrameRate = dynamicFPS;
				Time.timeScale = 1;
			}
		}else{
			
			Application.targetFrameRate = dynamicFPS;
			Time.timeScale = 1;
			
		}
		
	}
	

	/// <summary>
	/// Destroys the slot's previous object, then loads the named prefab from Resources and
	/// instantiates it at the prefab's own transform. It unloads unused assets before and after.
	/// </summary>
	public void SwitchTheme(string themeName){
		
		Resources.UnloadUnusedAssets();
		
		if (currentTheme) {
			Destroy (currentTheme);
		}		
		GameObject prefabThema = Resources.Load(themeName, typeof(GameObject)) as GameObject;
		currentTheme=Instantiate(prefabThema) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Same steps as SwitchTheme; each later SwitchThemeN differs only in its slot.
	/// </summary>
	public void SwitchTheme1(string themeName1){
		
		Resources.UnloadUnusedAssets();
	
		if (currentTheme1) {
			Destroy (currentTheme1);
		}		
		GameObject prefabThema1 = Resources.Load(themeName1, typeof(GameObject)) as GameObject;
		currentTheme1=Instantiate(prefabThema1) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	public void SwitchTheme2(string themeName2){
		
		Resources.UnloadUnusedAssets();
		
		if (currentTheme2) {
			Destroy (currentTheme2);
		}		
		GameObject prefabThema2 = Resources.Load(themeName2, typeof(GameObject)) as GameObject;
		currentTheme2=Instantiate(prefabThema2) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	public void SwitchTheme3(string themeName3){
		
		Resources.UnloadUnusedAssets();
		
		if (currentTheme3) {
			Destroy (currentTheme3);
		}		
		GameObject prefabThema3 = Resources.Load(themeName3, typeof(GameObject)) as GameObject;
		currentTheme3=Instantiate(prefabThema3) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	public void SwitchTheme4(string themeName4){
		
		Resources.UnloadUnusedAssets();
		
		if (currentTheme4) {
			Destroy (currentTheme4);
		}		
		GameObject prefabThema4 = Resources.Load(themeName4, typeof(GameObject)) as GameObject;
		currentTheme4=Instantiate(prefabThema4) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}

	public void SwitchTheme5(string themeName5){
		
		Resources.UnloadUnusedAssets();
		
		if (currentTheme5) {
			Destroy (currentTheme5);
		}		
		GameObject prefabThema5 = Resources.Load(themeName5, typeof(GameObject)) as GameObject;
		currentTheme5=Instantiate(prefabThema5) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	public void SwitchTheme6(string themeName6){
		
		Resources.UnloadUnusedAssets();
		
		if (currentTheme6) {
			Destroy (currentTheme6);
		}		
		GameObject prefabThema6 = Resources.Load(themeName6, typeof(GameObject)) as GameObject;
		currentTheme6=Instantiate(prefabThema6) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	public void SwitchTheme7(string themeName7){
		
		Resources.UnloadUnusedAssets();
		if (currentTheme7) {
			Destroy (currentTheme7);
		}		
		GameObject prefabThema7 = Resources.Load(themeName7, typeof(GameObject)) as GameObject;
		currentTheme7=Instantiate(prefabThema7) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
	
	public void SwitchTheme8(string themeName8){
		
		Resources.UnloadUnusedAssets();
		if (currentTheme8) {
			Destroy (currentTheme8);
		}		
		GameObject prefabThema8 = Resources.Load(themeName8, typeof(GameObject)) as GameObject;
		currentTheme8=Instantiate(prefabThema8) as GameObject;
		
		Resources.UnloadUnusedAssets();
	}

	
	public void PlayAnimationOnClick(string xy)
	{
		Vector3 position = GetTouchPositionFromString(xy);
		TouchDetector.instance.DetectTouchAtPosition(position);
		
	}
	
	
	
	/// <summary>
	/// Flips y from a top-left origin into Unity's bottom-left screen space: with Screen.height
	/// 800, "100,200" gives (100, 600, 0).
	/// </summary>
	private Vector3 GetTouchPositionFromString(string xy)
	{
		string[] splitString = xy.Split(new char[]{','});
		
		return new Vector3(float.Parse(splitString[0]),(Screen.height - float.Parse(splitString[1])),0);
	}
	
	
	
	/// <summary>
	/// Shows the renderers of all CubeTag objects only for exactly "yes" and hides them for any
	/// other string.
	/// </summary>
	public void HideCubesWitTag(string opt)
	{
		bool show;
		if(opt == "yes")
		{
			show = true;
		}else{
			show = false;
		}
		
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("CubeTag"))
		{	
			go.renderer.enabled = show;
			
		}
		
	}
	
	
	private void SendTouchXY(string xy)
	{
		string[] splitString = xy.Split(new char[]{','});
		Vector3 position = new Vector3(float.Parse(splitString[0]),(Screen.height - float.Parse(splitString[1])),0);
		if(touchCoord != null){
			touchCoord.text = "("+position.x+","+position.y+")";
		}
		
	}
	
}
