/*
 * Hides the system cursor on Start, then draws cursorImage at the mouse position on every GUI
 * pass.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseCursor : MonoBehaviour
{
	public Texture cursorImage;

	public Texture cursorImageMouseDown;

	public virtual void Start()
	{
		Screen.showCursor = false;
	}

	public virtual void OnGUI()
	{
		Vector3 mousePosition = Input.mousePosition;
		// Mouse y counts from the bottom but GUI y counts from the top, so mouse y 100 on a
		// 600-pixel screen draws at 500.
		Rect position = new Rect(mousePosition.x, Screen.height - mousePosition.y, cursorImage.width, cursorImage.height);
		GUI.Label(position, cursorImage);
	}

	public virtual void Main()
	{
	}
}
