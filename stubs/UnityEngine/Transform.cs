// Stand-in for the Unity engine (UnityEngine.dll): transforms with parents, and Instantiate's cloning.
// Not Unity's code; written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		/// <summary>
		/// With worldPositionStays, Unity also changes localScale to keep the world scale; this
		/// stub leaves localScale as it was.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
			}
		}

		Vector3 LossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.LossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.rotation * Vector3.Scale(parentValue.LossyScale, localPosition) + parentValue.position; }
			set
			{
				if (parentValue == null) { localPosition = value; return; }
				Vector3 s = parentValue.LossyScale;
				Vector3 v = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		/// <summary>
		/// Unlike Unity, forward has no setter here.
		/// </summary>
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children) if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		// This transform's object and every object below it, parents first.
		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform child in children.ToArray())
				foreach (GameObject go in child.Subtree()) yield return go;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	// Instantiate: copies a GameObject with its children and components, re-pointing references
	// that lead inside the original to the clone's own objects.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component to) to.AfterClone();
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (GameObject go in root.transform.Subtree()) Engine.objects.Add(go);
			if (!Engine.building) Engine.Wake(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject to = new GameObject(from.name, true) { tag = from.tag, layer = from.layer, activeSelfValue = from.activeSelfValue };
			map[from] = to;
			foreach (Component c in from.components)
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = to;
				to.components.Add(copy);
				map[c] = copy;
			}
			Transform t = to.transform;
			t.localPosition = from.transform.localPosition;
			t.localRotation = from.transform.localRotation;
			t.localScale = from.transform.localScale;
			if (from.transform is RectTransform rect)
			{
				((RectTransform)t).anchoredPosition = rect.anchoredPosition;
				((RectTransform)t).sizeDelta = rect.sizeDelta;
			}
			t.parentValue = parent;
			if (parent != null) parent.children.Add(t);
			foreach (Transform child in from.transform.children) CopyTree(child.gameObject, t, map);
			return to;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
			// Unity copies only serialized fields; this stub copies every instance field, private
			// and non-serialized ones included.
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// An array of value types is not matched here and falls through to the end, so the
			// clone shares that array with the original, while Unity gives the clone its own copy.
			if (value is Array array && !array.GetType().GetElementType().IsValueType)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Unity gives the clone its own copy of a serializable class instance; here any other
			// reference value is shared between original and clone.
			return value;
		}
	}
}
