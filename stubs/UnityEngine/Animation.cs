// Stand-in for the Unity engine (UnityEngine.Animator): remembers states and parameters, animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;

        [NonSerialized] string m_State;
        [NonSerialized] Dictionary<string, object> m_Params;

        // Name of the state last given to Play (null before any).
        public string currentState { get { return m_State; } }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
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

        T Get<T>(string name)
        {
            object v;
            return Params.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetFloat(string name, float value) { Params[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetBool(string name, bool value) { Params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { Params[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        // A set trigger reads true through GetBool until ResetTrigger.
        public void SetTrigger(string name) { Params[name] = true; }
        public void ResetTrigger(string name) { Params.Remove(name); }
    }
}
