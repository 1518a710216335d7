/*
 * Serializable holder for one float that its constructor sets to a fixed start value.
 */
using UnityEngine;

[System.Serializable]
public class  TestClass {
	
	public float	testvar;
	
	public	TestClass () {
		testvar = 3.1415f;
	}
}
