// Stand-in for the Unity engine (UnityEngine): plain rendering parts (Camera, Light, Renderer, Material, Shader, textures, GUIText, LensFlare, Cursor).

namespace UnityEngine {
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public bool hdr;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		// A pinhole projection over the screen: x and y in pixels from the bottom left, z the depth.
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			if (l.z == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			return new Vector3(Screen.width / 2f + l.x / l.z * f, Screen.height / 2f + l.y / l.z * f, l.z);
		}
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		public float intensity = 1, range = 10;
	}

	public class LensFlare : Behaviour {
		public float brightness = 1;
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		internal Renderer ownedBy;
	}

	// The first use of material gives this renderer its own copy of the shared one.
	public class Renderer : Component {
		Material shared = new Material(), own;
		public bool enabled = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return shared; } }
		public Material material {
			get {
				if (own == null || own.ownedBy != this) {
					Material from = own ?? shared;
					own = (Material)Object.Instantiate(from);
					own.name = from.name + " (Instance)";
					own.ownedBy = this;
				}
				return own;
			}
		}
	}

	public class GUIText : Behaviour { }

	public enum CursorMode { Auto, ForceSoftware }
	public static class Cursor {
		public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { }
	}
}
