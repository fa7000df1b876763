/*
 * Each frame copies a target's position onto this object, and its forward direction too when
 * faceForward is set. Start caches this object's own transform for Update to use.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
    
[System.Serializable]
public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    public bool faceForward;
    private Transform thisTransform;
    public virtual void Start()
    {
        this.thisTransform = this.transform;
    }
    public virtual void Update()
    {
        this.thisTransform.position = this.targetTransform.position;
        if (this.faceForward)
            this.thisTransform.forward = this.targetTransform.forward;
    }
}
