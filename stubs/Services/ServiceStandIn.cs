// Stand-in for the ads, sign-in and billing services: a hidden kept object that answers a frame later and holds their state (gone at Host.Reset).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal class ServiceStandIn : MonoBehaviour
    {
        static ServiceStandIn inst;
        internal bool signedIn;
        internal readonly HashSet<string> owned = new HashSet<string>();

        internal static ServiceStandIn I
        {
            get
            {
                if (inst == null) { var go = new GameObject("ServiceStandIn"); DontDestroyOnLoad(go); inst = go.AddComponent<ServiceStandIn>(); }
                return inst;
            }
        }
        /// The state without making the object: null before any service call since Host.Reset.
        internal static ServiceStandIn Peek => inst != null ? inst : null;
        internal static void Later(Action answer) => I.StartCoroutine(Run(answer));
        static IEnumerator Run(Action answer) { yield return null; answer(); }
    }
}
