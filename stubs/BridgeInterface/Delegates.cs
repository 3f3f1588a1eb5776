// Stand-in for the phone player's interface assembly (BridgeInterface): the callbacks and value types the native player and the bridge exchange.
using System;

namespace BridgeInterface
{
    public delegate void ExceptionHandler(long exceptionHandle, string message);

    public delegate void ScriptingGUIContentToTempNativeDelegate(string text, string tooltip, object image);
    public delegate void ScriptingGUIContentToTempNativeDelegateGC(string text, string tooltip, long image);

    public delegate void MarshalSetMonoLOD(float screenRelativeTransitionHeight, long renderers);
    public delegate void MarshalSetNavMeshPath(int ptr, long corners);
    public delegate void MarshalSetMonoGUIContent(string text, string tooltip, long image);
    public delegate void MarshalSetLightmapDataMono(long lightmap, long indirectLightmap);
    public delegate void MarshalSetMonoTreePrototype(long prefab, float bendFactor);
    public delegate void MarshalSetMonoDetailPrototype1(long prototype, long prototypeTexture, float healthyColorR, float healthyColorG, float healthyColorB, float healthyColorA, float dryColorR, float dryColorG, float dryColorB, float dryColorA);
    public delegate void MarshalSetMonoDetailPrototype2(float minWidth, float maxWidth, float minHeight, float maxHeight, float noiseSpread, float bendFactor, int renderMode, int usePrototypeMesh);
    public delegate void MarshalSetMonoSplatPrototype(long texture, long normalMap, float tileSizeX, float tileSizeY, float tileOffsetX, float tileOffsetY);
    public delegate void MarshalSetScriptingCharacterInfo(int index, RectWrapper uv, RectWrapper vert, float width, int size, int style, bool flipped);

    /// <summary>
    /// A rectangle as min corner and size, the form the native side keeps.
    /// </summary>
    public struct RectWrapper
    {
        public float m_XMin;
        public float m_YMin;
        public float m_Width;
        public float m_Height;
    }

    public struct ExceptionDescription
    {
        public string condition;
        public string strippedStacktrace;
        public string stacktrace;
        public int errorNum;
        public string file;
        public int line;
    }

    /// <summary>
    /// An item of the player's app callback queue; the bridge hands none out.
    /// </summary>
    public sealed class AppCallbackItemStub
    {
    }

    public enum WP8KeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress
    }
}
