namespace VIAShapePluginLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The plug-in's source (outgoing) interface, whose connection point the event provider advises.
    /// </summary>
    [ComImport, Guid("911EBF32-CA02-4B5B-B660-DF861C6872A8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _VIAShapePluginEventsInterface
    {
        [DispId(1)]
        void OnEvent();
    }

    [ComVisible(false)]
    public delegate void _VIAShapePluginEventsInterface_OnEventEventHandler();

    /// <summary>
    /// Managed side of the event interface: the provider implements it with add_/remove_ methods.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_VIAShapePluginEventsInterface), typeof(_VIAShapePluginEventsInterface_EventProvider))]
    public interface _VIAShapePluginEventsInterface_Event
    {
        void add_OnEvent(_VIAShapePluginEventsInterface_OnEventEventHandler eventSink);
        void remove_OnEvent(_VIAShapePluginEventsInterface_OnEventEventHandler eventSink);
    }

    /// <summary>
    /// The sink advised to the connection point; it forwards OnEvent to the stored delegate.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _VIAShapePluginEventsInterface_SinkHelper : _VIAShapePluginEventsInterface
    {
        public int m_dwCookie;
        public _VIAShapePluginEventsInterface_OnEventEventHandler m_OnEventDelegate;

        public void OnEvent()
        {
            if (m_OnEventDelegate != null) m_OnEventDelegate();
        }
    }
}
