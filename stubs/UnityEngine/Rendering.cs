// Stands in for the Unity engine: renderers, materials, shaders, textures, cameras, lights, lines, particles and gizmos (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] materials { get; set; } = new Material[0];
		public Material material
		{
			get
			{
				// Unlike Unity, which gives this renderer its own copy of the shared material on
				// first read, the stub hands back the array's first entry itself, and makes a
				// shaderless one if the array is empty.
				if (materials.Length == 0) materials = new[] { new Material((Shader)null) };
				return materials[0];
			}
			set
			{
				if (materials.Length == 0) materials = new Material[1];
				materials[0] = value;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
		public void SetColors(Color start, Color end) { }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		private Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_textures = new Dictionary<string, Texture>(source._textures);
		}

		public Shader shader { get; set; }
		// Colours are never read back, so they are not kept.
		public Color color { set { } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { }
		public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return _textures.TryGetValue(propertyName, out t) ? t : null; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity gives null for a shader it cannot find; this stub returns a new Shader for any
		/// name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
					foreach (Camera c in g.GetComponents<Camera>())
						if (c.enabled) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			return new Vector3(0.5f + p.x / (p.z * h * aspect) * 0.5f, 0.5f + p.y / (p.z * h) * 0.5f, p.z);
		}
	}

	public class Light : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
