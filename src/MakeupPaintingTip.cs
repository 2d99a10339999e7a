/*
 * Keeps this object on the current role's head bone. On enable it moves to the bone and shows its
 * child mesh, each frame it copies the bone's position and rotation, and on disable it hides the
 * mesh.
 */
using UnityEngine;
using TabTale;
using strange.extensions.mediation.impl;
using ZenmeNia;
using Game;

public class MakeupPaintingTip : GameView
{
    #region Inject Dependency
    [Inject]
    public TallenorRoleControl roleControl { get; set; }
    #endregion

    Transform headTrans;

    private void OnEnable()
    {
        // The bone is looked up on every enable, so a role change between enables is picked up.
        headTrans = roleControl.CurRole.Body.GetBone(TallenorRoleBoneID.Head);
        transform.position = headTrans.position;
        transform.rotation = headTrans.rotation;
        GetComponentInChildren<MeshRenderer>().enabled = true;
    }

    private void OnDisable()
    {
        // Passing true finds the renderer even when its object is inactive.
        GetComponentInChildren<MeshRenderer>(true).enabled = false;
    }

    private void Update()
    {
        transform.position = headTrans.position;
        transform.rotation = headTrans.rotation;
    }
}
