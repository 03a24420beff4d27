/// <summary>
/// Makes device vibration available to Lua through XLua as one static call.
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class Vibrate
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public static void VibrateFunc()
    {
        UnityEngine.Handheld.Vibrate();
    }
}
