/*
 * Event payload that carries one texture number for an applied paint.
 */
using System;

public class PaintRobotForRealEventArgs : EventArgs
{
	public int TextureNumber;

	public PaintRobotForRealEventArgs(int textureNumber)
	{
		this.TextureNumber = textureNumber;
	}
}
