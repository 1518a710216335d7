/*
 * Four corner names numbered 0 to 3, top row first, left before right.
 */
using UnityEngine;

public enum Corner {
	TopLeft = 0,
	TopRight = 1,
	BottomLeft = 2,
	BottomRight = 3,
}
