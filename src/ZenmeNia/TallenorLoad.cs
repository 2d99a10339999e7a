using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Loading helpers: prefabs by path under Resources, instantiated under a parent.
	/// </summary>
	public class TallenorLoad
	{
		/// <summary>How an instance sits under its parent: Non keeps the prefab's local placement, Local resets it.</summary>
		public enum TransStayOption
		{
			Non,
			Local
		}

		public static GameObject Instantiate(string path, Transform parent = null, TransStayOption option = TransStayOption.Non)
		{
			return Instantiate(Resources.Load<GameObject>(path), parent, option);
		}

		public static GameObject Instantiate(GameObject prefab, Transform parent = null, TransStayOption option = TransStayOption.Non)
		{
			GameObject instance = Object.Instantiate(prefab, parent, false);
			if (option == TransStayOption.Local)
			{
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
				instance.transform.localScale = Vector3.one;
			}
			return instance;
		}

		/// <summary>The instance itself when T is GameObject, otherwise its T (added when the prefab has none).</summary>
		public static T Instantiate<T>(string path, Transform parent = null, TransStayOption option = TransStayOption.Non) where T : Object
		{
			return Part<T>(Instantiate(path, parent, option));
		}

		public static T Instantiate<T>(GameObject prefab, Transform parent = null, TransStayOption option = TransStayOption.Non) where T : Object
		{
			return Part<T>(Instantiate(prefab, parent, option));
		}

		/// <summary>An instance of the prefab at path, or an empty object when there is no path.</summary>
		public static GameObject InstantiateOrCreate(string path, Transform parent, TransStayOption option = TransStayOption.Non)
		{
			return InstantiateOrCreate(string.IsNullOrEmpty(path) ? null : Resources.Load<GameObject>(path), parent, option);
		}

		/// <summary>An instance of the prefab, or an empty object when there is none.</summary>
		public static GameObject InstantiateOrCreate(GameObject prefab, Transform parent, TransStayOption option = TransStayOption.Non)
		{
			if (prefab == null)
			{
				GameObject created = new GameObject("GameObject");
				created.transform.SetParent(parent, false);
				return created;
			}
			return Instantiate(prefab, parent, option);
		}

		public static T InstantiateOrCreate<T>(string path, Transform parent, TransStayOption option = TransStayOption.Non) where T : Component
		{
			return GetOrAddComponent<T>(InstantiateOrCreate(path, parent, option));
		}

		/// <summary>A copy of the asset at path (e.g. a material to change without touching the shared one).</summary>
		public static T InstantiateOrCreateAssets<T>(string path) where T : Object
		{
			return Object.Instantiate(Resources.Load<T>(path));
		}

		private static T Part<T>(GameObject instance) where T : Object
		{
			if (typeof(T) == typeof(GameObject))
			{
				return instance as T;
			}
			Component component = instance.GetComponent(typeof(T));
			if (component == null)
			{
				component = instance.AddComponent(typeof(T));
			}
			return component as T;
		}

		public static T GetOrAddComponent<T>(GameObject target) where T : Component
		{
			T component = target.GetComponent<T>();
			if (component == null)
			{
				component = target.AddComponent<T>();
			}
			return component;
		}
	}
}
