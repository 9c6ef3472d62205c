using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Oil : MonoBehaviour
{
    public WheelCollider[] wheelColliders;

    private float[] defaultSlips;
    private WheelFrictionCurve[] frictionCurves;
    private RCCSkidmarks skidmarks;

    public float targetSlip = 0.25f;
    void Start()
    {
        
    }

    /// <summary>
    /// Only colliders on the Vehicle layer start a skid; everything else passes through.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer != LayerMask.NameToLayer("Vehicle"))
        {
            return;
        }
        // A skid still running is stopped, so the new one times the 2 seconds and restores.
        StopCoroutine("Slip");
        StartCoroutine("Slip");


    }

    /// <summary>
    /// Sets every player wheel's sideways stiffness to targetSlip for 2 seconds, then restores each
    /// one's own value, recorded before the first of overlapping skids lowered it.
    /// </summary>
    IEnumerator Slip()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        wheelColliders = player.GetComponentsInChildren<WheelCollider>();
        bool skidding = defaultSlips != null;
        if (!skidding)
            defaultSlips = new float[wheelColliders.Length];
        frictionCurves = new WheelFrictionCurve[wheelColliders.Length];
      
        // Acceleration mode ignores mass, so the spin is the same for any car.
        player.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * 100000, ForceMode.Acceleration);

        for (int i = 0; i < wheelColliders.Length; i++)
        {
            if (!skidding)
                defaultSlips[i] = wheelColliders[i].sidewaysFriction.stiffness;
            // WheelFrictionCurve is a struct: the copy is changed and then written back, since
            // changing the property in place does nothing.
            frictionCurves[i] = wheelColliders[i].sidewaysFriction;
            frictionCurves[i].stiffness = targetSlip;
            wheelColliders[i].sidewaysFriction = frictionCurves[i];
            wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks=true;
        }
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            frictionCurves[i].stiffness = defaultSlips[i];
            wheelColliders[i].sidewaysFriction = frictionCurves[i];
            wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = false;

        }
        defaultSlips = null;
    }
}
