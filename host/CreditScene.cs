/*
 * Builds the credit scene in code around one CreditController whose fields are wired by name
 * through Set. The ship rides a nine-waypoint spline, and every waypoint raises its own UnityEvent
 * back into the controller. The seagull animator, camera pivot, horn position, credit board,
 * fireworks and skip text all hang under the ship, so they travel with it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SWS;
using static Make;

/// <summary>
/// CS_Credit: the credit ship moving on its spline (9 waypoint events call
/// CreditController.OnPointEnter), the seagull, the credit texts, fireworks and the skip prompt.
/// </summary>
public static class CreditScene
{
    static readonly string[] Credits = {
        "QUADAVIK", "Game Design", "Programming", "Art", "Sound", "Localization", "Special Thanks" };

    public static void Build()
    {
        Rig.Scene();
        Add<DayNightChanger>("DayNightChanger");
        GameObject root = Go("CreditController");
        CreditController credit = root.AddComponent<CreditController>();

        GameObject ship = Go("CreditShip");
        GameObject pathGo = Go("CreditPath");
        PathManager path = pathGo.AddComponent<PathManager>();
        path.waypoints = new Transform[9];
        List<UnityEvent> events = new List<UnityEvent>();
        for (int i = 0; i < 9; i++)
        {
            // Waypoints lie 60 units apart on z, from 0 to 480. Each gets its own UnityEvent in
            // the same index order, all calling OnPointEnter.
            path.waypoints[i] = Go("Waypoint" + i, pathGo.transform, new Vector3(0, 0, 60f * i)).transform;
            UnityEvent reached = new UnityEvent();
            reached.AddListener(credit.OnPointEnter);
            events.Add(reached);
        }
        splineMove move = ship.AddComponent<splineMove>();
        move.pathContainer = path;
        move.events = events;
        // onStart is set so the move begins on start, at speed 4.
        move.onStart = true;
        move.speed = 4f;
        Set(credit, "SplineMove_CreditShip", move);

        Set(credit, "SeagullAnimator", Add<Animator>("Seagull", ship.transform));
        Set(credit, "cameraPivot", Go("CameraPivot", ship.transform).transform);
        Set(credit, "ShipHornSoundPos", Go("Horn", ship.transform).transform);
        Transform board = Ui("CreditBoard", ship.transform).transform;
        CanvasGroup[] texts = new CanvasGroup[Credits.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            // Each credit line is a CanvasGroup on the board with a Text child, in the order of
            // Credits.
            texts[i] = Ui("Credit_" + i, board).AddComponent<CanvasGroup>();
            Txt("Text", texts[i].transform, Credits[i]);
        }
        Set(credit, "Credit_Texts", texts);
        GameObject[] fireworks = new GameObject[3];
        for (int i = 0; i < fireworks.Length; i++)
        {
            fireworks[i] = Particles("Firework_" + i, ship.transform).gameObject;
            fireworks[i].SetActive(false);
        }
        Set(credit, "fireworks", fireworks);
        Text skip = Tr("Skip", board, 49);
        // An existing CanvasRenderer on the skip text is reused; otherwise one is added.
        Set(credit, "Renderer_Skip", skip.GetComponent<CanvasRenderer>() ?? skip.gameObject.AddComponent<CanvasRenderer>());
    }
}
