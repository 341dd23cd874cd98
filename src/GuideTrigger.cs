/*
 * Hides the crane guide while a collider named NearCollider_Game… overlaps this trigger, and shows
 * it again on exit. Init points the guide at the crane's arm pivot and hand, and disables the
 * trigger in tutorial or hand mode. Init must run before any trigger event, since CG is only set
 * there.
 */
using UnityEngine;

public class GuideTrigger : MonoBehaviour
{
    CraneGuide CG;
    public CraneController CC;

    public void Init()
    {
        CG = FindObjectOfType<CraneGuide>();
        CG.ArmPivot = CC.Trn_ArmPivot.transform;
        CG.Hand = CC.Trn_Hand.transform;

        if(GameData.GetInstance.isTutorial || GameData.GetInstance.isHandMode)
            this.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider c)
    {
        if(c.gameObject.name.StartsWith("NearCollider_Game"))
            CG.TurnGuide(false);
    }
    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.name.StartsWith("NearCollider_Game"))
            CG.TurnGuide(true);
    }
}
