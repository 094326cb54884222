/*
 * Serializable data holding an orb type, orb ID, valid time and rate.
 */
using UnityEngine;
using System;
using EnumCollection;

#region CAISaveOrbs
[Serializable]
public class CAISaveOrbs
{
    public TypeList type;
    public int orbID;
    public float validTime;
    public int rate;
}
#endregion CAISaveOrbs
