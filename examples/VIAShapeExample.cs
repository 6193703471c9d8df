using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using VIAShapePluginLib;

namespace Examples
{
    // Plays the plug-in COM server's part: a connection point container whose connection point
    // calls OnEvent on every advised sink. The event provider advises and unadvises handlers on it.
    class EventSource : IConnectionPointContainer, IConnectionPoint
    {
        readonly Dictionary<int, _VIAShapePluginEventsInterface> sinks = new Dictionary<int, _VIAShapePluginEventsInterface>();
        int nextCookie = 1;

        public void Fire()
        {
            foreach (_VIAShapePluginEventsInterface sink in new List<_VIAShapePluginEventsInterface>(sinks.Values))
                sink.OnEvent();
        }

        public int SinkCount { get { return sinks.Count; } }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = riid == typeof(_VIAShapePluginEventsInterface).GUID ? this : null;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = nextCookie++;
            sinks.Add(pdwCookie, (_VIAShapePluginEventsInterface)pUnkSink);
        }

        public void Unadvise(int dwCookie) { sinks.Remove(dwCookie); }

        public void GetConnectionInterface(out Guid pIID) { pIID = typeof(_VIAShapePluginEventsInterface).GUID; }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
    }

    static class VIAShapeExample
    {
        public static int Run()
        {
            EventSource source = new EventSource();
            _VIAShapePluginEventsInterface_EventProvider provider = new _VIAShapePluginEventsInterface_EventProvider(source);
            _VIAShapePluginEventsInterface_OnEventEventHandler handler = () => Console.WriteLine("OnEvent received");

            provider.add_OnEvent(handler);
            Console.WriteLine("advised sinks: " + source.SinkCount + "; firing");
            source.Fire();
            try
            {
                provider.remove_OnEvent(handler);
            }
            catch (ArgumentException e)
            {
                // With its last sink gone the provider releases the connection point as a COM
                // object (Marshal.ReleaseComObject), which this managed stand-in is not; the sink
                // was unadvised before that.
                Console.WriteLine("connection point not released: " + e.Message);
            }
            Console.WriteLine("advised sinks: " + source.SinkCount + "; firing");
            source.Fire();
            return 0;
        }
    }
}
