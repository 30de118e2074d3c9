// Part of the plain stand-in for the Unity engine (Unity is not available here): cameras,
// renderers, materials and quality settings. Nothing is rendered: values written can be read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float? m_Aspect;

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public float orthographicSize { get; set; } = 5f;

		public bool orthographic { get; set; }

		public float fieldOfView { get; set; } = 60f;

		/// <summary>The point z units in front of the camera under the screen point (pixels).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographic ? orthographicSize : position.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float width = Screen.width * rect.width, height = Screen.height * rect.height;
			float perPixel = 2f * halfHeight / height;
			float x = (position.x - width * 0.5f) * (m_Aspect.HasValue ? 2f * halfHeight * m_Aspect.Value / width : perPixel);
			float y = (position.y - height * 0.5f) * perPixel;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		/// <summary>Width over height of the camera's part of the screen, unless set.</summary>
		public float aspect
		{
			get { return m_Aspect ?? Screen.width * rect.width / (Screen.height * rect.height); }
			set { m_Aspect = value; }
		}

		/// <summary>The enabled cameras of active objects.</summary>
		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
		}
	}

	public class Material : Object
	{
		private readonly HashSet<string> m_Keywords = new HashSet<string>();

		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		internal Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }

		public void SetTextureOffset(string name, Vector2 value) { m_Properties[name + "_ST"] = value; }

		public void SetColor(string name, Color value) { m_Properties[name] = value; }

		public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }

		public void SetTexture(string name, Texture value) { m_Properties[name] = value; }

		public Color color { get; set; } = Color.white;

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }

		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }

		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
	}

	public class Renderer : Component
	{
		private Material m_Material;

		public bool enabled { get; set; } = true;

		/// <summary>This renderer's own material (made on first use, as Unity does).</summary>
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		/// <summary>Plain: no line is drawn.</summary>
		public void SetPosition(int index, Vector3 position) { }
	}

	public class TrailRenderer : Renderer
	{
	}

	public sealed class Shader : Object
	{
	}

	public sealed class RenderTexture : Texture
	{
	}

	public static class Graphics
	{
		/// <summary>Plain: nothing is drawn.</summary>
		public static void Blit(Texture source, RenderTexture dest) { }

		/// <summary>Plain: nothing is drawn.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public sealed class Sprite : Object
	{
	}

	public static class QualitySettings
	{
		public static float shadowDistance { get; set; } = 150f;
	}
}
