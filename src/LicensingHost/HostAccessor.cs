using System;
using EventCodes;
using HostEnums;
using ProcessMemoryTools;

namespace LicensingHost
{
    /// <summary>
    /// What the licence states tell the program that hosts this assembly: the counts of the
    /// evaluation, its events, and where the assembly lies.
    /// </summary>
    internal class HostAccessor
    {
        private static readonly HostAccessor instance = new HostAccessor();

        internal int RunCount;

        internal int DayCount;

        internal string NotifiedLocation;

        internal event Action<EventKind> EventRaised;

        internal static HostAccessor GetInstance()
        {
            return instance;
        }

        internal void SetRunCount(int count)
        {
            RunCount = count;
        }

        internal void SetDayCount(int count)
        {
            DayCount = count;
        }

        internal void RaiseEvent(EventKind kind)
        {
            EventRaised?.Invoke(kind);
        }

        /// <summary>
        /// An assembly loaded from bytes has no file location.
        /// </summary>
        internal InstallLocation GetInstallLocation()
        {
            return GetLocation().Length > 0 ? InstallLocation.HDD : InstallLocation.ExternalAssembly;
        }

        internal string GetLocation()
        {
            return ProcessMemoryHelper.GetLocationText(typeof(HostAccessor).Assembly);
        }

        internal void NotifyDiskHost(string location)
        {
            NotifiedLocation = location;
        }

        internal void NotifyAssemblyHost(string location)
        {
            NotifiedLocation = location;
        }
    }
}
