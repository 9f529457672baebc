namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>The download engine's outgoing events (the connection point's interface).</summary>
    [ComImport, Guid("E2B423F6-7302-476D-894C-639E6116F0F2")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGarreVik_Events
    {
        [DispId(1)] void Progress([In] int Value);
        [DispId(2)] void Complete();
    }

    [ComVisible(false)]
    public delegate void IGarreVik_Events_ProgressEventHandler([In] int Value);

    [ComVisible(false)]
    public delegate void IGarreVik_Events_CompleteEventHandler();

    /// <summary>The .NET events that stand for IGarreVik_Events.</summary>
    [ComVisible(false), ComEventInterface(typeof(IGarreVik_Events), typeof(IGarreVik_Events_EventProvider))]
    public interface IGarreVik_Events_Event
    {
        event IGarreVik_Events_ProgressEventHandler Progress;
        event IGarreVik_Events_CompleteEventHandler Complete;
    }
}
