/*
 * Drags this object sideways with the mouse over a strip of equal-width screens, then on release
 * snaps toward the chosen screen, stepping transitionSpeed units per frame until aligned.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SlideshowCtrl : MonoBehaviour 
{
	public int imagesWidth = 640;
	public int screens = 7;
	public int transitionSpeed	= 20;

	private int currentScreen;
	private int swipeStart;
	private int currentSwipe;
	private bool swipping;
	private int posDiff;

	public void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			swipeStart = (int)Input.mousePosition.x;
			currentSwipe = 0;
			swipping = true;
		}

		if(Input.GetMouseButton(0))
		{
			currentSwipe = (int)(swipeStart - Input.mousePosition.x);
			// Screen n sits at x = -n*imagesWidth, so 640-wide images and 7 screens keep x within
			// [-3840, 0].
			int newX = Mathf.Clamp(-currentScreen * imagesWidth - currentSwipe, -imagesWidth * (screens-1),0);
			Vector3 temp = transform.localPosition;
			temp.x = newX;
			transform.localPosition = temp;
		}

		if(Input.GetMouseButtonUp(0))
		{
			// Only a drag longer than half a width (over 320) moves one screen, and the result is
			// clamped to the valid range.
			if(Mathf.Abs(currentSwipe) > imagesWidth * 0.5f)
			{
				currentScreen += (int)Mathf.Sign(currentSwipe);
				currentScreen = Mathf.Clamp(currentScreen,0,screens-1);
			}
			swipping = false;
		}

		if(transform.localPosition.x != -currentScreen * imagesWidth && !swipping)
		{
			// For example, x = -700 on screen 1 gives -60, so x steps by +20 per frame.
			posDiff = (int)(transform.localPosition.x + currentScreen * imagesWidth);
			if(Mathf.Abs(posDiff) < transitionSpeed)
			{
				Vector3 temp  = transform.localPosition;
				temp.x = -currentScreen * imagesWidth;
				transform.localPosition = temp;

			}
			else
			{
				Vector3 temp  = transform.localPosition;
				temp.x = transform.localPosition.x - Mathf.Sign(posDiff) * transitionSpeed;
				transform.localPosition = temp;

			}
		}
	}
}
