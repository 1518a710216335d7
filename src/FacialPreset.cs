/*
 * Pairs a name with an array of float values, stored as serializable data.
 */
using UnityEngine;

[System.Serializable]
public class  FacialPreset {

	public string				name;
	public float[]				morphTargetsValues;
}
