/*
 * Base for plain-class services that listen to a SmartFox client's events. Setting Client removes
 * every listener registered on the previous client, stores the new one and calls Init, where
 * subclasses register their listeners through RegisterEvent. Assigning the same client again does
 * nothing, so listeners are never added twice.
 */
using UnityEngine;
using Sfs2X.Core;
using System;
using System.Collections.Generic;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public interface IService : IDisposable
    {
        object Client {
            set;
        }
    }

    public abstract class SmartFoxService : IService, IDisposable
    {
        private Dictionary<string, EventListenerDelegate> activeListeners = new Dictionary<string, EventListenerDelegate>();

        private Sfs2X.SmartFox smartFox;
        protected Sfs2X.SmartFox SmartFox {
            get {
                return this.smartFox;
            }
        }

        //interface implementation
        public object Client {
            get { return smartFox; }
            // The as cast turns anything that is not a SmartFox client into null.
            set { Reset(value as Sfs2X.SmartFox); }
        }

        protected abstract void Init ();

        private void Reset (Sfs2X.SmartFox newSmartFox)
        {
            if (smartFox == newSmartFox)
                return;

            Dispose();

            smartFox = newSmartFox;

            Init();
        }

        /// <summary>
        /// Only the first listener per event id is kept; later calls with the same id are ignored.
        /// </summary>
        protected void RegisterEvent(string eventId, EventListenerDelegate listener)
        {
            if (!activeListeners.ContainsKey(eventId))
            {
                activeListeners.Add(eventId, listener);
                smartFox.AddEventListener(eventId, listener);
            }
        }

        public void Dispose ()
        {
            if (smartFox != null)
            {
                foreach (var item in activeListeners)
                {
                    smartFox.RemoveEventListener(item.Key, item.Value);
                }

                activeListeners.Clear();
            }
        }
    }
}
