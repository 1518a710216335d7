/*
 * Base class whose isCurrent records whether Connect or Disconnect ran last.
 */
using UnityEngine;

public class UIInterface : MonoBehaviour {
	protected bool isCurrent;
	public virtual void Connect() {
		isCurrent = true;
	}
	public virtual void Disconnect() {
		isCurrent = false;
	}
}
