// Stand-in for the Simple Waypoint System plug-in (namespace SWS): movers that travel a path of
// waypoints in straight lines over game time (a DOTween tween), invoking the UnityEvent of each
// waypoint as they reach it.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    /// <summary>A path: its waypoints, or when none are set, its children in order.</summary>
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;

        public Vector3[] GetPathPoints()
        {
            List<Vector3> points = new List<Vector3>();
            if (waypoints != null && waypoints.Length > 0)
            {
                foreach (Transform t in waypoints) points.Add(t.position);
            }
            else
            {
                for (int i = 0; i < transform.childCount; i++) points.Add(transform.GetChild(i).position);
            }
            return points.ToArray();
        }
    }

    /// <summary>
    /// Moves its object along pathContainer's waypoints at `speed` units per second. With
    /// moveToPath it first travels from where it is to waypoint 0; otherwise it starts on
    /// waypoint 0. events[i] is invoked on reaching waypoint i.
    /// </summary>
    public abstract class WaypointMover : MonoBehaviour
    {
        public enum LoopType { none, loop }

        public PathManager pathContainer;
        public bool onStart = false;
        public bool moveToPath = false;
        public float speed = 5f;
        public LoopType loopType = LoopType.none;
        public List<UnityEvent> events = new List<UnityEvent>();

        /// <summary>The running movement (null before StartMove and after Stop).</summary>
        [NonSerialized] public Tweener tween;

        [NonSerialized] Vector3[] points;
        [NonSerialized] float[] distances;   // path distance of each point from the start
        [NonSerialized] int firstWaypoint;   // 1 when points[0] is the start position (moveToPath)
        [NonSerialized] int lastReached;
        [NonSerialized] int lastLoop;
        [NonSerialized] float resumeIn;      // > 0: seconds until a timed pause ends

        void Start()
        {
            if (onStart) StartMove();
        }

        public void StartMove()
        {
            if (pathContainer == null)
            {
                Debug.LogWarning(name + " has no path to move on");
                return;
            }
            Vector3[] path = pathContainer.GetPathPoints();
            if (path.Length == 0)
            {
                Debug.LogWarning(name + ": path " + pathContainer.name + " has no waypoints");
                return;
            }
            Stop();

            List<Vector3> pts = new List<Vector3>();
            firstWaypoint = 0;
            if (moveToPath)
            {
                pts.Add(transform.position);
                firstWaypoint = 1;
            }
            pts.AddRange(path);
            points = pts.ToArray();
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++) distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            lastReached = firstWaypoint - 1;
            lastLoop = 0;
            resumeIn = 0f;

            transform.position = points[0];
            tween = new Tweener(Length / Mathf.Max(speed, 0.0001f), Move).SetEase(Ease.Linear);
            if (loopType == LoopType.loop) tween.SetLoops(-1);
        }

        float Length { get { return distances[distances.Length - 1]; } }

        // Places the object at progress p (0..1) of the path and fires the waypoints passed.
        void Move(float p)
        {
            if (this == null) { if (tween != null) tween.Kill(); return; }
            float d = p * Length;
            int seg = 0;
            while (seg < points.Length - 2 && d > distances[seg + 1]) seg++;
            float len = points.Length > 1 ? distances[seg + 1] - distances[seg] : 0f;
            float f = len > 0f ? Mathf.Clamp01((d - distances[seg]) / len) : 1f;
            transform.position = points.Length > 1 ? points[seg] + (points[seg + 1] - points[seg]) * f : points[0];

            Tweener current = tween;
            if (current.completedLoops != lastLoop)
            {
                lastLoop = current.completedLoops;
                lastReached = firstWaypoint - 1;
            }
            int reached = lastReached;
            for (int i = Math.Max(lastReached + 1, firstWaypoint); i < points.Length && distances[i] <= d + 0.0001f; i++) reached = i;
            for (int i = lastReached + 1; i <= reached; i++)
            {
                lastReached = i;
                int index = i - firstWaypoint;
                if (index >= 0 && events != null && index < events.Count && events[index] != null) events[index].Invoke();
                if (tween != current) return; // an event restarted or stopped the move
            }
        }

        /// <summary>Stops where it is; for `seconds` > 0 it moves on by itself after that long,
        /// otherwise it waits for Resume.</summary>
        public void Pause(float seconds = 0f)
        {
            if (tween == null) return;
            tween.Pause();
            resumeIn = seconds > 0f ? seconds : 0f;
        }

        public void Resume()
        {
            resumeIn = 0f;
            if (tween != null) tween.Play();
        }

        public void Stop()
        {
            resumeIn = 0f;
            if (tween != null) tween.Kill();
            tween = null;
        }

        /// <summary>Sets the speed, keeping the current place on the path.</summary>
        public void ChangeSpeed(float value)
        {
            speed = value;
            if (tween == null) return;
            float oneLoop = tween.Duration(false);
            float progress = oneLoop > 0f ? (tween.fullPosition - tween.completedLoops * oneLoop) / oneLoop : 0f;
            int loops = tween.completedLoops;
            float newLoop = Length / Mathf.Max(speed, 0.0001f);
            tween.SetDuration(newLoop);
            tween.completedLoops = loops;
            tween.position = progress * newLoop;
        }

        void Update()
        {
            if (resumeIn > 0f)
            {
                resumeIn -= Time.deltaTime;
                if (resumeIn <= 0f) Resume();
            }
        }

        void OnDestroy()
        {
            if (tween != null) tween.Kill();
        }
    }

    public class splineMove : WaypointMover { }

    public class navMove : WaypointMover { }
}
