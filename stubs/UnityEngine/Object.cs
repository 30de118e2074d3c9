// Part of the plain stand-in for the Unity engine (Unity is not available here): the object model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model, where an Object that has been destroyed compares equal to
	/// null, Instantiate deep-copies a GameObject tree, and GameObject, Component, Behaviour and
	/// MonoBehaviour hand their lifecycle calls to EngineLoop.
	/// </summary>
	public class Object
	{
		internal bool m_Destroyed;
		private string m_Name;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_Destroyed;
			bool yNull = (object)y == null || y.m_Destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return exists != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			T clone = Instantiate(original);
			GameObjectOf(clone).transform.SetParent(parent, worldPositionStays);
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original);
			Transform t = GameObjectOf(clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T clone = Instantiate(original, parent, false);
			Transform t = GameObjectOf(clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = go.CloneHierarchy(null, map);
			clone.name = go.name + "(Clone)";
			foreach (Object copy in map.Values.ToList())
				if (copy is Component c)
					RemapFields(c, map);
			clone.Activate();
			return map[original];
		}

		private static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		private static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(c, mapped);
					else if (value is Object[] arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < arr.Length; i++)
							if (arr[i] != null && map.TryGetValue(arr[i], out mapped))
								copy.SetValue(mapped, i);
						f.SetValue(c, copy);
					}
				}
			}
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			if (t > 0f)
				EngineLoop.DestroyLater(obj, t);
			else
				EngineLoop.DestroyAtEndOfFrame(obj);
		}

		public static void DestroyImmediate(Object obj) { if (obj != null) obj.DestroyNow(); }

		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of any object passed in is marked here, so a child drags its whole tree
			// along, whereas Unity applies DontDestroyOnLoad only to root objects and warns for
			// others.
			if (go != null)
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			// An array of the asked type, as Unity gives: FindObjectsOfType(typeof(T)) as T[] works.
			Array typed = Array.CreateInstance(type, found.Count);
			Array.Copy(found.ToArray(), typed, found.Count);
			return (Object[])typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_DontDestroy;
		internal bool m_IsAsset;
		internal bool m_Awake;
		private bool m_ActiveSelf = true;
		private Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		/// <summary>Stand-in only: an asset (prefab) lives outside the scene until it is instantiated.</summary>
		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_IsAsset = isAsset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!isAsset)
			{
				EngineLoop.Register(this);
				m_Awake = true;
			}
		}

		private GameObject(GameObject source) { name = source.name; m_ActiveSelf = source.m_ActiveSelf; tag = source.tag; layer = source.layer; }

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is stored here, unlike Unity, which rejects a tag that is not defined in its
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// Any int is stored here, whereas Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_IsAsset || !m_ActiveSelf)
					return false;
				Transform parent = m_Transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// This stub always gives the active scene, unlike Unity, which gives the scene the object
		/// actually belongs to.
		/// </summary>
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

		/// <summary>
		/// An undefined tag simply compares false here, whereas Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive)
				ChangeTree(true);
			else if (wasActive && !isActive)
				ChangeTree(false);
		}

		internal void Activate()
		{
			EngineLoop.RegisterTree(this);
			if (activeInHierarchy)
				ChangeTree(true);
		}

		/// <summary>Tells each script below that its object became active or inactive.</summary>
		private void ChangeTree(bool active)
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (active)
						mb.OnBecameActive();
					else
						mb.OnBecameInactive();
				}
			foreach (Transform child in m_Transform.Children)
				if (child.gameObject.m_ActiveSelf)
					child.gameObject.ChangeTree(active);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c;
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				// A RectTransform replaces the plain Transform, as in Unity.
				var rect = (Transform)Activator.CreateInstance(componentType, true);
				rect.m_GameObject = this;
				rect.TakeOver(m_Transform);
				m_Components[0] = rect;
				m_Transform = rect;
				return rect;
			}
			c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				mb.OnBecameActive();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed); }

		public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => c.GetType().Name == type && !c.m_Destroyed); }

		public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !m_IsAsset && !activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in m_Transform.Children)
				child.gameObject.CollectInChildren(found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null))
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb))
					continue;
				MethodInfo m = EngineLoop.FindMethod(mb.GetType(), methodName);
				if (m == null)
					continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				try
				{
					m.Invoke(mb, ps.Length == 0 ? null : new[] { value });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (name.Contains("/"))
				{
					string path = name.TrimStart('/');
					string first = path.Split('/')[0];
					if (go.transform.parent == null && go.name == first)
					{
						Transform t = path.Length == first.Length ? go.transform : go.transform.Find(path.Substring(first.Length + 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				}
				else if (go.name == name)
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.AllGameObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		internal GameObject CloneHierarchy(Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(this);
			map[this] = clone;
			foreach (Component c in m_Components)
			{
				Component copy = (Component)c.ShallowCopy();
				copy.m_GameObject = clone;
				copy.OnCloned();
				clone.m_Components.Add(copy);
				map[c] = copy;
			}
			clone.m_Transform = (Transform)map[m_Transform];
			clone.m_Transform.SetParentRaw(parent);
			foreach (Transform child in m_Transform.Children)
				child.gameObject.CloneHierarchy(clone.m_Transform, map);
			return clone;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			foreach (Transform child in m_Transform.Children)
				child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					if (wasActive)
						mb.OnBecameInactive();
					mb.OnGoingAway();
				}
				c.m_Destroyed = true;
			}
			m_Destroyed = true;
			m_Transform.SetParentRaw(null);
			EngineLoop.Unregister(this);
		}
	}

	[Flags]
	public enum HideFlags
	{
		/// <summary>
		/// This stub has only these two flags, while Unity's HideFlags also has others such as
		/// HideInHierarchy and HideInInspector.
		/// </summary>
		None = 0,
		DontSave = 52
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		internal virtual void OnCloned() { }

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			if (this is MonoBehaviour mb)
			{
				if (mb.isActiveAndEnabled)
					mb.OnBecameInactive();
				mb.OnGoingAway();
			}
			m_Destroyed = true;
			m_GameObject.m_Components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				bool wasActive = isActiveAndEnabled;
				m_Enabled = value;
				if (this is MonoBehaviour mb && m_GameObject != null)
				{
					if (!wasActive && isActiveAndEnabled)
						mb.OnBecameActive();
					else if (wasActive && !isActiveAndEnabled)
						mb.OnBecameInactive();
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_AwakeCalled;
		internal bool m_StartCalled;

		public bool useGUILayout { get; set; } = true;

		/// <summary>Awake once, then OnEnable when enabled; Start is queued for the next frame.</summary>
		internal void OnBecameActive()
		{
			if (!m_GameObject.activeInHierarchy)
				return;
			if (!m_AwakeCalled)
			{
				m_AwakeCalled = true;
				EngineLoop.Call(this, "Awake");
			}
			if (enabled && !m_Destroyed && m_GameObject.activeInHierarchy)
			{
				EngineLoop.Call(this, "OnEnable");
				if (!m_StartCalled)
					EngineLoop.QueueStart(this);
			}
		}

		internal void OnBecameInactive()
		{
			if (!m_AwakeCalled)
				return;
			EngineLoop.StopCoroutines(this);
			EngineLoop.Call(this, "OnDisable");
		}

		internal void OnGoingAway()
		{
			EngineLoop.CancelInvokes(this, null);
			if (m_AwakeCalled)
				EngineLoop.Call(this, "OnDestroy");
		}

		internal override void OnCloned()
		{
			m_AwakeCalled = false;
			m_StartCalled = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutine(routine); }

		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.Invoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }

		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
	}
}
