/*
 * Reparents this object under the received Transform; null moves it to the scene root.
 */
using System;
using UnityEngine;

[Serializable]
public class ParentChanger : MonoBehaviour
{
	public virtual void ChangeParent(Transform theParent)
	{
		transform.parent = theParent;
	}

	public virtual void Main()
	{
	}
}
