// Stand-in for the Unity engine (UnityEngine.Animator): remembers states and parameters, animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] string m_State;
        [NonSerialized] Dictionary<string, object> m_Params;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Only the name is recorded; layer and time are ignored and nothing plays, unlike
            // Unity.
            m_State = stateName;
        }

        Dictionary<string, object> Params
        {
            get
            {
                if (m_Params == null) m_Params = new Dictionary<string, object>();
                return m_Params;
            }
        }

        public void SetFloat(string name, float value) { Params[name] = value; }
    }
}
