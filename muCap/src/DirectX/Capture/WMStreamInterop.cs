namespace DirectX.Capture
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values must stay equal to the native Windows Media format SDK version constants.
    /// </summary>
    public enum WMVersion
    {
        V4_0 = 0x00040000,
        V7_0 = 0x00070000,
        V8_0 = 0x00080000,
        V9_0 = 0x00090000
    }

    /// <summary>
    /// Only passed on between IWMProfile calls, so none of its own methods are declared.
    /// </summary>
    [Guid("96406BDC-2B2B-11D3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMStreamConfig
    {
    }

    /// <summary>
    /// Base of IWMMutualExclusion. The CLR builds a COM vtable only from members declared on the
    /// interface itself, and IWMMutualExclusion repeats the stream list methods, so none are
    /// declared here.
    /// </summary>
    [Guid("96406BDD-2B2B-11D3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMStreamList
    {
    }
}
