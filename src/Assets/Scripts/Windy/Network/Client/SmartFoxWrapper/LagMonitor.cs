/*
 * Keeps the SmartFox client's measured round-trip lag on a Unity component: once login succeeds it
 * turns on the library's lag monitor at the configured interval. Each PING_PONG event then copies
 * the reported lag and last ping time into serialized fields and passes the lag to a callback.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class LagMonitor : SmartFoxServiceMono
    {
        [SerializeField]
        private int lag;

        [Tooltip("Interval between pings in seconds.")]
        [SerializeField]
        private int pingInterval = 3;

        [SerializeField]
        private int lastPingTime;

        private Action<int> onLagUpdated = (int lag) => { };

        public int PingInterval {
            get { return pingInterval; }
            set { pingInterval = value; }
        }
    
        public int Lag {
            get { return lag; }
            private set { lag = value; }
        }

        public int LastPingTime {
            get { return lastPingTime; }
            private set { lastPingTime = value; }
        }

        protected override void Init ()
        {
            RegisterEvent(Sfs2X.Core.SFSEvent.PING_PONG, OnPing);
            RegisterEvent(Sfs2X.Core.SFSEvent.LOGIN, OnLogin);
        }

        private void OnLogin (Sfs2X.Core.BaseEvent evt)
        {
            // pingInterval is read only here, so a change to PingInterval after login takes effect
            // at the next login.
            SmartFox.EnableLagMonitor(true, pingInterval);
        }

        private void OnPing(Sfs2X.Core.BaseEvent evt)
        {
            Lag = evt.Parameter<int>("lagValue");
            LastPingTime = SmartFox.LagMonitor.LastPingTime;
            onLagUpdated(Lag);
        }

        private void OnDestroy()
        {
            // SmartFox stays null on a component that was destroyed before any client was assigned
            // to it.
            if (SmartFox != null && SmartFox.LagMonitor != null)
            {
                SmartFox.LagMonitor.Destroy();
            }
        }
    }
}
