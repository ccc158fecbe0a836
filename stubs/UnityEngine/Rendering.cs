// Stand-in for the Unity engine (UnityEngine): plain rendering parts (Camera, Light, Renderer, Material, Shader, textures, meshes, GUIText, LensFlare).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth, aspect = 16f / 9;
		public bool orthographic, hdr;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; } }
		public static Camera[] allCameras { get { return Array.ConvertAll(Object.FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = transform.InverseTransformPoint(p);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return l.z == 0 ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : new Vector3(Screen.width / 2f + l.x / l.z * f, Screen.height / 2f + l.y / l.z * f, l.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return transform.TransformPoint(new Vector3((s.x - Screen.width / 2f) / f * s.z, (s.y - Screen.height / 2f) / f * s.z, s.z));
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position); }
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1;
		public LightType type = LightType.Point;
		public LightShadows shadows;
		public int cullingMask = -1;
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object {
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture {
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mipmap) { width = w; height = h; }
		public void Apply() { }
	}
	public class RenderTexture : Texture { }

	public class Material : Object {
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return props.TryGetValue("_MainTex_ST", out object v) ? (Vector2)v : Vector2.one; } set { props["_MainTex_ST"] = value; } }
		public int renderQueue = 2000;
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; props = new Dictionary<string, object>(m.props); name = m.name; }
		internal Material() { }
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return props.TryGetValue(n, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return props.TryGetValue(n, out object v) ? (float)v : 0; }
		public void SetInt(string n, int i) { props[n] = (float)i; }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return props.TryGetValue(n, out object v) ? (Texture)v : null; }
		public void SetTextureOffset(string n, Vector2 o) { props[n + "_Offset"] = o; }
		public Vector2 GetTextureOffset(string n) { return props.TryGetValue(n + "_Offset", out object v) ? (Vector2)v : Vector2.zero; }
		internal Material copy() { Material m = new Material(this); m.name = name + " (Instance)"; return m; }
	}

	public class Renderer : Component {
		Material[] mats = { new Material() };
		bool instanced;
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public int lightmapIndex = -1;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
		public Material[] sharedMaterials { get { return mats; } set { mats = value; } }
		public Material material {
			get { if (!instanced) instance(); return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; instanced = true; }
		}
		public Material[] materials { get { if (!instanced) instance(); return mats; } set { mats = value; instanced = true; } }
		void instance() { instanced = true; mats = Array.ConvertAll(mats, m => m == null ? null : m.copy()); }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
	}
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5, startWidth = 1, endWidth = 1; }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
	}
	public struct BoneWeight {
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

	public class LensFlare : Behaviour {
		public float brightness = 1, fadeSpeed = 3;
		public Color color = Color.white;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class Font : Object { }
	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement {
		public string text = "";
		public Material material = new Material();
		public Color color = Color.white;
		public Vector2 pixelOffset;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}
	public class GUITexture : GUIElement { public Texture texture; public Color color = Color.grey; public Rect pixelInset; }
}
