// Stand-in for the Unity engine: Resources.Load over the game's Resources folder, with Unity's
// text prefab format (the fields the game's prefabs use) and blank art placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		private static Dictionary<string, List<string>> s_files;
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		/// <summary>
		/// Files by their path below Resources, without extension and in lower case.
		/// </summary>
		private static Dictionary<string, List<string>> files
		{
			get
			{
				if (s_files == null)
				{
					s_files = new Dictionary<string, List<string>>();
					if (Directory.Exists(Engine.resourcesPath))
					{
						foreach (string l_file in Directory.GetFiles(Engine.resourcesPath, "*", SearchOption.AllDirectories))
						{
							string l_relative = Path.GetRelativePath(Engine.resourcesPath, l_file).Replace('\\', '/');
							string l_key = l_relative.Substring(0, l_relative.Length - Path.GetExtension(l_relative).Length).ToLowerInvariant();
							if (!s_files.ContainsKey(l_key))
								s_files[l_key] = new List<string>();
							s_files[l_key].Add(l_file);
						}
					}
				}
				return s_files;
			}
		}

		public static Object Load(string p_path)
		{
			return Load(p_path, typeof(Object));
		}

		/// <summary>
		/// The asset at that path of that type; null when there is none, as in Unity.
		/// </summary>
		public static Object Load(string p_path, Type p_type)
		{
			List<string> l_candidates;
			if (!files.TryGetValue(p_path.Replace('\\', '/').ToLowerInvariant(), out l_candidates))
				return null;
			foreach (string l_file in l_candidates)
			{
				Object l_asset = LoadFile(l_file);
				if (l_asset != null && p_type.IsInstanceOfType(l_asset))
					return l_asset;
			}
			return null;
		}

		private static Object LoadFile(string p_file)
		{
			Object l_asset;
			if (s_loaded.TryGetValue(p_file, out l_asset))
				return l_asset;
			switch (Path.GetExtension(p_file).ToLowerInvariant())
			{
				case ".txt":
				case ".bytes":
				case ".xml":
					TextAsset l_text = new TextAsset();
					l_text.m_bytes = File.ReadAllBytes(p_file);
					l_asset = l_text;
					break;
				case ".prefab":
					l_asset = LoadPrefab(File.ReadAllLines(p_file));
					break;
				case ".png":
				case ".jpg":
					l_asset = new Texture2D();
					break;
				case ".wav":
				case ".ogg":
					l_asset = new AudioClip();
					break;
				case ".mat":
					l_asset = new Material((Shader)null);
					break;
				case ".ttf":
					l_asset = new Font();
					break;
				default:
					// Any other extension gives null here, while Unity also loads .json, .csv,
					// .html, .htm, .yaml and .fnt files as TextAsset.
					return null;
			}
			if (!(l_asset is GameObject))
				l_asset.name = Path.GetFileNameWithoutExtension(p_file);
			s_loaded[p_file] = l_asset;
			return l_asset;
		}

		/// <summary>
		/// Reads a prefab in Unity's text format: GameObject (name, layer, tag, active), Transform,
		/// MeshFilter (a mesh reference gives the built-in quad), MeshRenderer, BoxCollider and
		/// MeshCollider. Returns the root object as a template outside the scene.
		/// </summary>
		private static GameObject LoadPrefab(string[] p_lines)
		{
			List<KeyValuePair<int, Dictionary<string, string>>> l_documents = new List<KeyValuePair<int, Dictionary<string, string>>>();
			Dictionary<string, string> l_fields = null;
			foreach (string l_line in p_lines)
			{
				Match l_header = Regex.Match(l_line, @"^--- !u!(\d+) &(-?\d+)");
				if (l_header.Success)
				{
					l_fields = new Dictionary<string, string>();
					l_fields["&"] = l_header.Groups[2].Value;
					l_documents.Add(new KeyValuePair<int, Dictionary<string, string>>(int.Parse(l_header.Groups[1].Value), l_fields));
					continue;
				}
				Match l_field = Regex.Match(l_line, @"^  (\w+):\s*(.*)$");
				if (l_fields != null && l_field.Success)
					l_fields[l_field.Groups[1].Value] = l_field.Groups[2].Value;
			}

			Dictionary<string, GameObject> l_objects = new Dictionary<string, GameObject>();
			foreach (KeyValuePair<int, Dictionary<string, string>> l_doc in l_documents)
			{
				if (l_doc.Key != 1)
					continue;
				GameObject l_go = new GameObject(Field(l_doc.Value, "m_Name", "GameObject"), true);
				l_go.layer = int.Parse(Field(l_doc.Value, "m_Layer", "0"));
				l_go.tag = Field(l_doc.Value, "m_TagString", "Untagged");
				l_go.active = Field(l_doc.Value, "m_IsActive", "1") != "0";
				l_objects[l_doc.Value["&"]] = l_go;
			}

			Dictionary<Transform, string> l_fathers = new Dictionary<Transform, string>();
			Dictionary<string, Transform> l_transforms = new Dictionary<string, Transform>();
			foreach (KeyValuePair<int, Dictionary<string, string>> l_doc in l_documents)
			{
				GameObject l_go;
				if (!l_objects.TryGetValue(Inline(Field(l_doc.Value, "m_GameObject", "{}"), "fileID", "0"), out l_go))
					continue;
				Dictionary<string, string> l_f = l_doc.Value;
				switch (l_doc.Key)
				{
					case 4:
						Transform l_transform = l_go.transform;
						l_transform.m_localPosition = Vector(Field(l_f, "m_LocalPosition", "{}"), 0);
						l_transform.m_localScale = Vector(Field(l_f, "m_LocalScale", "{}"), 1);
						string l_rotation = Field(l_f, "m_LocalRotation", "{}");
						l_transform.m_localRotation = Mat3.FromQuaternion(Number(l_rotation, "x", 0), Number(l_rotation, "y", 0), Number(l_rotation, "z", 0), Number(l_rotation, "w", 1));
						l_fathers[l_transform] = Inline(Field(l_f, "m_Father", "{}"), "fileID", "0");
						l_transforms[l_f["&"]] = l_transform;
						break;
					case 33:
						l_go.AddComponent<MeshFilter>().sharedMesh = MeshOf(l_f);
						break;
					case 23:
						l_go.AddComponent<MeshRenderer>().enabled = Field(l_f, "m_Enabled", "1") != "0";
						break;
					case 64:
						l_go.AddComponent<MeshCollider>().sharedMesh = MeshOf(l_f);
						break;
					case 65:
						BoxCollider l_box = l_go.AddComponent<BoxCollider>();
						l_box.size = Vector(Field(l_f, "m_Size", "{}"), 1);
						l_box.center = Vector(Field(l_f, "m_Center", "{}"), 0);
						break;
				}
			}

			GameObject l_root = null;
			foreach (KeyValuePair<Transform, string> l_pair in l_fathers)
			{
				Transform l_father;
				if (l_transforms.TryGetValue(l_pair.Value, out l_father))
				{
					l_pair.Key.m_parent = l_father;
					l_father.m_children.Add(l_pair.Key);
				}
				else
					l_root = l_pair.Key.gameObject;
			}
			return l_root;
		}

		private static string Field(Dictionary<string, string> p_fields, string p_key, string p_default)
		{
			string l_value;
			return p_fields.TryGetValue(p_key, out l_value) ? l_value.Trim() : p_default;
		}

		/// <summary>
		/// A value of an inline map such as "{x: 0, y: .4, z: 1}".
		/// </summary>
		private static string Inline(string p_map, string p_key, string p_default)
		{
			Match l_match = Regex.Match(p_map, @"[{,]\s*" + p_key + @":\s*([^,}]+)");
			return l_match.Success ? l_match.Groups[1].Value.Trim() : p_default;
		}

		private static float Number(string p_map, string p_key, float p_default)
		{
			return float.Parse(Inline(p_map, p_key, p_default.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		private static Vector3 Vector(string p_map, float p_default)
		{
			return new Vector3(Number(p_map, "x", p_default), Number(p_map, "y", p_default), Number(p_map, "z", p_default));
		}

		private static Mesh MeshOf(Dictionary<string, string> p_fields)
		{
			return Inline(Field(p_fields, "m_Mesh", "{}"), "fileID", "0") == "0" ? null : Mesh.quad;
		}
	}
}
