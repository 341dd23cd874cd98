/*
 * While enabled, captures every Unity log message through the log callback and keeps the newest
 * five, timestamped, in a static queue shared by all instances. OnGUI draws them in a 140-pixel
 * strip at the bottom of the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Logger : MonoBehaviour
{
    static Queue<string> queue = new Queue<string>(6);

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, Screen.height - 140, Screen.width, 140));
        foreach (string message in queue)
        {
            GUILayout.Label(message);
        }
        GUILayout.EndArea();
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        queue.Enqueue(Time.time + " - " + message);
        // After adding the sixth message, the oldest is dropped.
        if (queue.Count > 5)
        {
            queue.Dequeue();
        }
    }
}
