/*
 * A menu that only runs the base open behaviour.
 */
using UnityEngine;

public class Menu_Items : MenuController {

    protected override void FOpenMenu()
    {
        base.FOpenMenu();

    }
}
