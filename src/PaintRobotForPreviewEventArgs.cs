/*
 * Event payload that carries one texture number for a preview paint.
 */
using System;

public class PaintRobotForPreviewEventArgs : EventArgs
{
	public int TextureNumber;

	public PaintRobotForPreviewEventArgs(int textureNumber)
	{
		this.TextureNumber = textureNumber;
	}
}
