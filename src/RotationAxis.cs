/*
 * Serializable enum naming the X, Y and Z axes as 0, 1 and 2.
 */
using System;
using UnityEngine;

[Serializable]
public enum RotationAxis
{
	X = 0,
	Y = 1,
	Z = 2
}
