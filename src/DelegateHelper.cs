/*
 * Holds a delegate type for callbacks that take one Vector3 value.
 */
using UnityEngine;

public class DelegateHelper
{
    public delegate void DelegateVector3(Vector3 value);
}
