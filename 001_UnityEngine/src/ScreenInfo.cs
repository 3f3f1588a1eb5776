using UnityEngine;

public class ScreenInfo : MonoBehaviour, IUnitySerializable
{
	private static ScreenInfo _instance;
	
	// メンバ変数
	protected float fontFactor;
	protected static float WIDTH = 640.0f;
	protected static float HEIGHT = 960.0f;
    protected float cameraWidth;
    protected float cameraHeight;
    
    void Awake(){
        if (_instance != null && _instance != this) {
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
		DontDestroyOnLoad (this.gameObject);
        
        cameraWidth = Camera.main.aspect * (Camera.main.orthographicSize * 2);
        cameraHeight = (cameraWidth * (1 / Camera.main.aspect));
        fontFactor = (cameraWidth / WIDTH + cameraHeight / HEIGHT) / 2;
    }

	// Use this for initialization
	void Start()
	{
	}	
    
    /// <summary>
    /// 文字サイズの倍率
    /// </summary>
    public static float FontFactor{
        get
        {
            return _instance.fontFactor;
        }
    }

    public static float Height
    {
        get { return HEIGHT; }
    }

    public static float Width
    {
        get { return _instance.cameraWidth; }
    }

    public static float WidthFactor
    {
        get
        {
            if (_instance == null) return 1.0f;
            return _instance.cameraWidth / WIDTH;
        }
    }

    public static float WidthFactorNoStretch
    {
        get
        {
                if (_instance == null) return 1.0f;
                return Mathf.Min(1.0f, _instance.cameraWidth / WIDTH);
        }
    }
    
    public static void FixUIToolkitCamera(Camera cam){
        cam.orthographicSize = Height / 2.0f;
        cam.aspect = Width / Height;
        cam.transform.position = new Vector3(Width / 2, -Height / 2, cam.transform.position.z);
    }

    #region Unity_Serialize
	public override void Unity_Serialize()
	{
}

	public override void Unity_Deserialize()
	{
}

	public override void Unity_RemapPPtrs()
	{
}
	#endregion

	protected internal ScreenInfo(System.UIntPtr dummy) : base(dummy) {}

#if UNITY_METRO && !UNITY_EDITOR
	public static unsafe long AwakeBridge (long instance, long* args) { ((ScreenInfo)WinRTBridge.GCHandledObjects.GCHandleToObject (instance)).Awake(); return -1; }

	public static unsafe long FixUIToolkitCameraBridge (long instance, long* args) { ScreenInfo.FixUIToolkitCamera(((UnityEngine.Camera)WinRTBridge.GCHandledObjects.GCHandleToObject ((*args)))); return -1; }

	public static unsafe long FontFactorBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(ScreenInfo.FontFactor); }

	public static unsafe long HeightBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(ScreenInfo.Height); }

	public static unsafe long WidthBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(ScreenInfo.Width); }

	public static unsafe long WidthFactorBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(ScreenInfo.WidthFactor); }

	public static unsafe long WidthFactorNoStretchBridge (long instance, long* args) { return WinRTBridge.GCHandledObjects.ObjectToGCHandle(ScreenInfo.WidthFactorNoStretch); }

	public static unsafe long StartBridge (long instance, long* args) { ((ScreenInfo)WinRTBridge.GCHandledObjects.GCHandleToObject (instance)).Start(); return -1; }

	public static unsafe long UnityDeserializeBridge (long instance, long* args) { ((ScreenInfo)WinRTBridge.GCHandledObjects.GCHandleToObject (instance)).Unity_Deserialize(); return -1; }

	public static unsafe long UnityRemapPPtrsBridge (long instance, long* args) { ((ScreenInfo)WinRTBridge.GCHandledObjects.GCHandleToObject (instance)).Unity_RemapPPtrs(); return -1; }

	public static unsafe long UnitySerializeBridge (long instance, long* args) { ((ScreenInfo)WinRTBridge.GCHandledObjects.GCHandleToObject (instance)).Unity_Serialize(); return -1; }
#endif
}
