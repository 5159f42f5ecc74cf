/*
 * Declares COM interop types for configuring an ASF writer filter and editing Windows Media
 * profiles: an enum of attribute data types, the filter's configuration interface, and the
 * profile, profile-2 and mutual-exclusion interfaces. A caller gets IConfigAsfWriter from a filter
 * object, reads or sets an IWMProfile through it, and works on the profile's streams and mutual
 * exclusions through the interfaces it returns. Every method uses PreserveSig, so a failure comes
 * back as an HRESULT integer the caller must check rather than as an exception. These are
 * IUnknown-based interfaces, so the order of declarations is the vtable order and must not change.
 */
namespace DirectX.Capture
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// Numeric codes for attribute value types; the explicit values are what cross the interop
    /// boundary, so they must stay as declared.
    /// </summary>
    public enum AttrDataType
    {
        DWORD = 0,
        STRING = 1,
        BINARY = 2,
        BOOL = 3,
        QWORD = 4,
        WORD = 5,
        GUID = 6
    }

    /// <summary>
    /// The Guid attribute is the interface ID used by QueryInterface when a COM object is cast to
    /// this type; InterfaceIsIUnknown means there are no IDispatch slots, so methods map in
    /// declared order to the vtable entries after the three IUnknown ones.
    /// </summary>
    [Guid("45086030-F7E4-486a-B504-826BB5792A3B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConfigAsfWriter
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ConfigureFilterUsingProfileId([In] int dwProfileId);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetCurrentProfileId(out int pdwProfileId);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ConfigureFilterUsingProfileGuid([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidProfile);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetCurrentProfileGuid(out Guid pProfileGuid);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ConfigureFilterUsingProfile([In] IWMProfile pProfile);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetCurrentProfile(out IWMProfile ppProfile);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetIndexMode([In, MarshalAs(UnmanagedType.Bool)] bool bIndexFile);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetIndexMode([MarshalAs(UnmanagedType.Bool)] out bool pbIndexFile);
    }

    /// <summary>
    /// The stream-list methods are declared again here because a .NET interface inheriting another
    /// COM interface does not inherit its vtable slots; declaring them first puts GetStreams,
    /// AddStream and RemoveStream in the slots before GetType and SetType.
    /// </summary>
    [Guid("96406BDE-2B2B-11D3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWMMutualExclusion : IWMStreamList
    {
        /// <summary>
        /// pcStreams is passed by reference, so it carries a stream count both into and out of the
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetStreams(out short[] pwStreamNumArray, ref short pcStreams);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int AddStream([In] short wStreamNum);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RemoveStream([In] short wStreamNum);
        /// <summary>
        /// This GetType takes an out Guid, so it is an overload separate from object.GetType; a
        /// call without the out argument reaches object.GetType instead of the COM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetType(out Guid pguidType);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetType([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidType);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("96406BDB-2B2B-11D3-B36B-00C04F6108FF")]
    public interface IWMProfile
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetVersion(out WMVersion pdwVersion);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetName([Out] StringBuilder pwszName, ref int pcchName);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetName([In] string pwszName);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetDescription([Out] StringBuilder pwszDescription, ref int pcchDescription);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetDescription([In] string pwszDescription);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetStreamCount(out int pcStreams);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetStream([In] int dwStreamIndex, out IWMStreamConfig ppConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetStreamByNumber([In] short wStreamNum, out IWMStreamConfig ppConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RemoveStream([In] IWMStreamConfig pConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RemoveStreamByNumber([In] short wStreamNum);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int AddStream([In] IWMStreamConfig pConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int ReconfigStream([In] IWMStreamConfig pConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreateNewStream([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidStreamType, out IWMStreamConfig ppConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetMutualExclusionCount(out int pcME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetMutualExclusion([In] int dwMEIndex, out IWMMutualExclusion ppME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int RemoveMutualExclusion([In] IWMMutualExclusion pME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int AddMutualExclusion([In] IWMMutualExclusion pME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreateNewMutualExclusion(out IWMMutualExclusion ppME);
    }

    /// <summary>
    /// Repeats every IWMProfile method with new, in the same order, so the vtable matches the
    /// native interface and GetProfileID lands in the first slot after the inherited ones;
    /// reordering or dropping any repeated member would shift GetProfileID to a wrong slot.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("07E72D33-D94E-4BE7-8843-60AE5FF7E5F5")]
    public interface IWMProfile2 : IWMProfile
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetVersion(out WMVersion pdwVersion);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetName([Out] StringBuilder pwszName, ref int pcchName);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int SetName([In] string pwszName);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetDescription([Out] StringBuilder pwszDescription, ref int pcchDescription);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int SetDescription([In] string pwszDescription);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetStreamCount(out int pcStreams);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetStream([In] int dwStreamIndex, out IWMStreamConfig ppConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetStreamByNumber([In] short wStreamNum, out IWMStreamConfig ppConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int RemoveStream([In] IWMStreamConfig pConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int RemoveStreamByNumber([In] short wStreamNum);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int AddStream([In] IWMStreamConfig pConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int ReconfigStream([In] IWMStreamConfig pConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int CreateNewStream([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidStreamType, out IWMStreamConfig ppConfig);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetMutualExclusionCount(out int pcME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int GetMutualExclusion([In] int dwMEIndex, out IWMMutualExclusion ppME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int RemoveMutualExclusion([In] IWMMutualExclusion pME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int AddMutualExclusion([In] IWMMutualExclusion pME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        new int CreateNewMutualExclusion(out IWMMutualExclusion ppME);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetProfileID(out Guid pguidID);
    }
}
