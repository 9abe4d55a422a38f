// Stand-in for the Xbox One DataPlatform plug-in's DynamicEvent: sent events are kept in DynamicEvent.Sent.
using System;
using System.Collections.Generic;

namespace DataPlatform
{
    public class DynamicEvent
    {
        public static readonly List<DynamicEvent> Sent = new List<DynamicEvent>();
        public readonly string Name;
        public readonly List<object> Parameters = new List<object>();

        public DynamicEvent(string name)
        {
            Name = name;
        }

        public void AddParamUnicodeString(string value) => Parameters.Add(value);

        public void AddParamGUID(Guid value) => Parameters.Add(value);

        public void AddParamInt32(int value) => Parameters.Add(value);

        public void AddParamUInt32(uint value) => Parameters.Add(value);

        public void AddParamUInt64(ulong value) => Parameters.Add(value);

        public void AddParamFloat(float value) => Parameters.Add(value);

        public void Send() => Sent.Add(this);
    }
}
