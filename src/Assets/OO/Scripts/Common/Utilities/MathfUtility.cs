/*
 * Declares an empty public class in this utilities namespace, with no members.
 */
using UnityEngine;

namespace Assets.OO.Scripts.Common.Utilities
{
    public class MathfUtility
    {

    }
}
