using UnityEngine;

namespace AnimationOrTween
{
/// <summary>
/// The direction in which the animation is playing, if not simply animating in its default forward direction.
/// </summary>

public enum Direction
{
		/// <summary>
		/// Values are signs used as playback direction; Toggle is zero.
		/// </summary>
		Reverse	= -1, // Play the animation in reverse (from end to start)
		Toggle	=  0, // Toggle (if the animation is currently in reverse, then play in forward)
		Forward =  1, // Play the animation in forward (from start to end)
}
}
