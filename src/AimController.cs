/*
 * Keeps a shared list of aim-assist candidates and turns the camera toward the one nearest its
 * line of view. In each enabled frame, Update drops at most one expired or destroyed entry from
 * GlobalVals.aimAssist_potentialTargets. It then runs UpdateAutoAim if any entries remain, and
 * sphere-casts from the camera to add or refresh whatever "AI"-layer object it hits. An entry
 * lives 0.2 s past its last hit, so the view must keep crossing a target for it to stay listed.
 * FindMostInLineTarget writes the angle field that UpdateAutoAim then reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class AimController : MonoBehaviour {
    public LayerMask AimAssistCollisionMask;

    public RaycastHit playerToWorldCheck;
    public float _angleAssist = 15;

    float angle;
    Quaternion tmpQuat;
    public Transform horizontalHanldler;

    void Start () {
        // The component starts disabled, so Update runs only after other code enables it.
        this.enabled = false;
	}
	
	void Update () {
        foreach(aimAssist_target temp in GlobalVals.aimAssist_potentialTargets)
        {
            if(temp.timeStamp<Time.time || temp.trans==null)
            {
                GlobalVals.aimAssist_potentialTargets.Remove(temp);
                // Leaving the loop right after Remove keeps the enumerator from stepping over a
                // changed list, which would throw; any other stale entries wait for later frames.
                break;
            }
        }

        if (GlobalVals.aimAssist_potentialTargets.Count > 0)
            UpdateAutoAim();

        if (Physics.SphereCast(GlobalVals.CamTrans.position, 0.1f, GlobalVals.CamTrans.forward, out playerToWorldCheck, 25, AimAssistCollisionMask))
        {
            // Hits closer than 1.5 units are ignored.
            if (playerToWorldCheck.collider != null && playerToWorldCheck.distance > 1.5f && LayerMask.LayerToName(playerToWorldCheck.transform.gameObject.layer) == "AI")
            {
                aimAssist_target existing_aim_assist_target = GlobalVals.aimAssist_potentialTargets.Find(obj=> obj.trans == playerToWorldCheck.transform);
                if (existing_aim_assist_target != null)
                {
                    existing_aim_assist_target.timeStamp = Time.time + .2f;
                }
                else
                    GlobalVals.aimAssist_potentialTargets.Add(new aimAssist_target(playerToWorldCheck.transform, Time.time + .2f));
            }
        }
    }
    public void UpdateAutoAim()
    {
        Transform bestTarget = FindMostInLineTarget();
        if (!bestTarget || bestTarget == GlobalVals.CamTrans)
            return;

        if (angle < _angleAssist)
        {

            // The pull scales with mouse motion, so no movement gives delta 0 and no turn. X and Y
            // are summed before taking the magnitude, so equal and opposite values cancel. With
            // delta 0.5 and a 0.02 s frame, the Slerp step is 0.02 × 0.5 × 30 = 0.3.
            float delta = Input.GetAxis("Mouse X") + Input.GetAxis("Mouse Y");
            if (delta < 0) delta = delta * -1;


            Quaternion newlook = Quaternion.LookRotation(bestTarget.position - GlobalVals.CamTrans.position); 
            GlobalVals.CamTrans.rotation = Quaternion.Slerp(GlobalVals.CamTrans.rotation, newlook, Time.deltaTime * delta * 30);

        }

    }
    Transform FindMostInLineTarget()
    {
        Vector3 camForward = GlobalVals.CamTrans.TransformDirection(Vector3.forward);
        Quaternion camQuat = Quaternion.LookRotation(camForward);


        angle = 180; //create insane angle so that first player becomes inLine player
        // Starting from the camera itself means an empty or all-destroyed list returns CamTrans,
        // which UpdateAutoAim reads as no target.
        Transform inLineTarg = GlobalVals.CamTrans;

        for (int i = GlobalVals.aimAssist_potentialTargets.Count; i > 0; i--)
        {
            Transform tempPlayer = GlobalVals.aimAssist_potentialTargets[i - 1].trans;
            if (!tempPlayer)
                continue;
            Vector3 dir = tempPlayer.position - GlobalVals.CamTrans.position;
            Quaternion rot = Quaternion.LookRotation(dir);

            // This is the angle in degrees between the camera's forward and the direction to the
            // candidate. On a tie the candidate found first wins, which is the one with the later
            // list index.
            float tmpAngle = Quaternion.Angle(camQuat, rot);
            if (tmpAngle < angle)
            {
                angle = tmpAngle;
                inLineTarg = tempPlayer;
            }
        }
        return inLineTarg;

    }
}
