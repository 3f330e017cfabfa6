/*
 * A machine-gun bullet that, after the base pooled reset, tints its first material with a random
 * color from a fixed list each time it is enabled.
 */
using UnityEngine;

public class XmasMachineGunBullet : MachineGunBullet
{
        public Renderer MeshRenderer;
		
		private void OnEnable()
        {
		base.OnEnable();
            Material material = MeshRenderer.materials[0];

            if (material == null)
                return;

            // Yellow is listed twice, so it comes up twice as often as each other color.
            Color[] colors = new Color[] { Color.red, Color.green, Color.blue, Color.yellow, Color.yellow, Color.cyan };

            material.SetColor("_TintColor", colors[Random.Range(0, colors.Length)]);
        }
}
